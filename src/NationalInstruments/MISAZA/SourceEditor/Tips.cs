// FunctionPrototypeSession imports this namespace; none of its types is called.
namespace NationalInstruments.MISAZA.SourceEditor.Tips
{
}
