using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Session provider that accepts XML data containing CodeSnippet definitions, and supports inserting code snippets.
    /// </summary>
    public class CodeSnippetSessionProvider : CodeSnippetProvider
    {
        private static ICodeSnippetFolder m_codeSnippetFolder;
        private static bool m_ControlKeyPressed;

        private bool                    m_ShowSnippetsOnTab;

        /// <summary>
        /// Gets or sets whether the snippets should be displayed when the tab key is pressed
        /// </summary>
        public bool ShowSnippetsOnTab
        {
            get { return m_ShowSnippetsOnTab; }
            set { m_ShowSnippetsOnTab = value; }
        }
        
        /// <summary>
        /// Returns a value indicating whether the key combination associated with a code snippet found within a given <see cref="IEditorView"/> is pressed.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> to check.</param>
        /// <returns>
        /// <see langword="true"/> if the the key combination associated with a code snippet found within the specified <see cref="IEditorView"/> is pressed; otherwise, <see langword="false"/>.
        /// </returns>
        public new bool CheckForShortcut(IEditorView view)
        {
            if (!m_ShowSnippetsOnTab)
                return false;
            
            return base.CheckForShortcut(view);
        }
		
		/// <summary>
        /// Called when a key is pressed.
        /// </summary>
        /// <param name="view">The current <see cref="IEditorView"/>.</param>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnViewKeyDown(IEditorView view, KeyEventArgs e)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (e == null)
                throw new ArgumentNullException("e");
			
			switch (e.Key)
            {
				case Key.Tab:
				if (m_ControlKeyPressed)
						return;
					break;
				case Key.LeftShift:
				case Key.RightShift:
				case Key.LeftCtrl:
				case Key.RightCtrl:
					m_ControlKeyPressed = true;
					return;
				default:
					return;
            }
            
            e.Handled = CheckForShortcut(view);
        }

		/// <summary>
        /// Called when a key is released.
        /// </summary>
        /// <param name="view">The current <see cref="IEditorView"/>.</param>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnViewKeyUp(IEditorView view, KeyEventArgs e)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (e == null)
                throw new ArgumentNullException("e");
			
			switch (e.Key)
			{
				case Key.LeftShift:
				case Key.RightShift:
				case Key.LeftCtrl:
				case Key.RightCtrl:
					m_ControlKeyPressed = false;
					break;
				default:
					break;
			}
        }
		
		private static void RecursiveRemoveSnippets(ICodeSnippetFolder folder, string shortcut)
		{
			if (shortcut == null)
				return;
			
			List<ICodeSnippetMetadata> itemsToRemove = new List<ICodeSnippetMetadata>();
			
			foreach (var snippet in folder.Items)
				if (snippet.Shortcut == shortcut)
					itemsToRemove.Add(snippet);
			
			foreach (var snippet in itemsToRemove)
				folder.Items.Remove(snippet);
			
			foreach (ICodeSnippetFolder subFolder in folder.Folders)
				RecursiveRemoveSnippets(subFolder, shortcut);
		}

		private static void RecursiveClearFolder(ICodeSnippetFolder folder)
		{
			folder.Items.Clear();
			
			foreach (ICodeSnippetFolder subFolder in folder.Folders)
				RecursiveClearFolder(subFolder);

			folder.Folders.Clear();
		}
		
		private static void RecursiveCleanupEmptyFolders(ICodeSnippetFolder folder)
		{
			List<ICodeSnippetFolder> foldersToRemove = new List<ICodeSnippetFolder>();

			foreach (ICodeSnippetFolder subFolder in folder.Folders)
			{
				RecursiveCleanupEmptyFolders(subFolder);
				
				if (subFolder.Items.Count == 0 && subFolder.Folders.Count == 0)
					foldersToRemove.Add(subFolder);
			}

			foreach (ICodeSnippetFolder subFolderToRemove in foldersToRemove)
				folder.Folders.Remove(subFolderToRemove);
		}
		
		private static void RecursiveAddSnippets(ICodeSnippetFolder folder, ICodeSnippetFolder currentFolder, CodeSnippetSerializer serializer, string path)
		{
			try
			{
				ICodeSnippetFolder parentFolder = null;
				bool initialFolderNotFound = true;
				
				// avoid double definitions in same folder (do override)
				string dirName = Path.GetFileName(path);
				foreach (ICodeSnippetFolder subFolder in currentFolder.Folders)
					if (subFolder.Name == dirName)
					{
						initialFolderNotFound = false;
						parentFolder = subFolder;
						break;
					}

				// if folder not found (it is not in the list of child folders of current folder) we create a new one
				if (initialFolderNotFound == true)
				{
					parentFolder = new CodeSnippetFolder(dirName);
					currentFolder.Folders.Add(parentFolder);
				}

				// add child folders first
				var folders = Directory.GetDirectories(path);

				foreach (string directory in folders)
					RecursiveAddSnippets(folder, parentFolder, serializer, directory);

				string[] files = Directory.GetFiles(path);

				foreach (string file in files)
				{
					try
					{
						IEnumerable<ICodeSnippet> snippets = serializer.LoadFromFile(file);

						if (snippets != null)
						{
							foreach (ICodeSnippet snippet in snippets)
							{
								RecursiveRemoveSnippets(folder, snippet.Shortcut);
								parentFolder.Items.Add(snippet);
							}
						}
					}
					catch (Exception)
					{
						// skip this file
					}
				}
			}
			catch (Exception)
			{
				// skip this folder
			}
		}
		
        /// <summary>
        /// Gets the root <see cref="ICodeSnippetFolder"/>, loading the code snippets from the configured snippet directories the first time or when forced.
        /// </summary>
        /// <returns>The root <see cref="ICodeSnippetFolder"/> holding the loaded code snippets.</returns>
        public static ICodeSnippetFolder LoadCodeSnippetFolderFromResources(bool forceLoad = false)
		{
			bool isFirstTime;
			
			isFirstTime = m_codeSnippetFolder == null || forceLoad;
			
			if (m_codeSnippetFolder == null)
				m_codeSnippetFolder = new CodeSnippetFolder("root");
			
			if (isFirstTime)
				ResetCodeSnippets();
			
			return m_codeSnippetFolder;
        }
		
		public static void ResetCodeSnippets()
		{
			if (m_codeSnippetFolder == null)
				return;
			
			RecursiveClearFolder(m_codeSnippetFolder);
			CodeSnippetSerializer serializer = new CodeSnippetSerializer();

            foreach (string directory in Manager.Instance.ResourceManager.CodeSnippetsPath)
            {
                RecursiveAddSnippets(m_codeSnippetFolder, m_codeSnippetFolder, serializer, directory);
            }

            RecursiveCleanupEmptyFolders(m_codeSnippetFolder);
		}
	
		private static IEnumerable<CodeSnippet> GetCodeSnippets(ICodeSnippetFolder folder)
		{
			foreach (var item in folder.Items)
			{
				CodeSnippet itemCodeSnippet = item as CodeSnippet;
				if (itemCodeSnippet != null)
					yield return itemCodeSnippet;
			}
			
			foreach (var subFolder in folder.Folders)
			{
				foreach (var subFolderSnippet in GetCodeSnippets(subFolder))
					yield return subFolderSnippet;
			}
		}
		
		public static List<CodeSnippetData> GetCodeSnippets()
		{
			List<CodeSnippetData> snippetData = new List<CodeSnippetData>();
			if (m_codeSnippetFolder != null)
			{
				foreach (var snippet in GetCodeSnippets(m_codeSnippetFolder))
					snippetData.Add(new CodeSnippetData(snippet));
			}
			
			return snippetData;
		}
		
		public static void SetCodeSnippets(List<string> snippets)
		{
			if (m_codeSnippetFolder != null)
			{
				int i = 0;
				foreach (var snippet in GetCodeSnippets(m_codeSnippetFolder))
						snippet.CodeText = snippets[i++];
			}
		}
	}
}
