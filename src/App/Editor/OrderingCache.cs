/*
 * Hands out ordering lists that place an item relative to named entries, building each list on
 * first request and reusing it afterwards. Every getter returns its field when set and otherwise
 * builds the array, stores it and returns it, so later calls get the same instance. Names come
 * from a helper call given a numeric argument. Six of the eight lists hold a single After
 * ordering; the other two hold two orderings each.
 */
using System.Collections.Generic;
using ActiproSoftware.Text.Utility;

namespace App.Editor
{
	internal static class OrderingCache
	{
		/// <summary>
		/// Each field stays null until its getter first runs, then keeps that array for the life of
		/// the process.
		/// </summary>
		private static IEnumerable<Ordering> eightOrderings;

		private static IEnumerable<Ordering> eighteenPairOrderings;

		private static IEnumerable<Ordering> sixteenOrderings;

		private static IEnumerable<Ordering> fourOrderings;

		private static IEnumerable<Ordering> nineOrderings;

		private static IEnumerable<Ordering> threeOrderings;

		private static IEnumerable<Ordering> mixedEighteenOrderings;

		private static IEnumerable<Ordering> nineteenOrderings;

		public static IEnumerable<Ordering> GetEightOrderings()
		{
			// The ?? assignment builds the array only while the field is null, so the constructor
			// runs once per list in a single-threaded caller.
			return eightOrderings ?? (eightOrderings = new Ordering[1]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 8), OrderPlacement.After)
			});
		}

		public static IEnumerable<Ordering> GetEighteenPairOrderings()
		{
			// Holds two After orderings, both built from the same helper argument.
			return eighteenPairOrderings ?? (eighteenPairOrderings = new Ordering[2]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 18), OrderPlacement.After),
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 18), OrderPlacement.After)
			});
		}

		public static IEnumerable<Ordering> GetSixteenOrderings()
		{
			return sixteenOrderings ?? (sixteenOrderings = new Ordering[1]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 16), OrderPlacement.After)
			});
		}

		public static IEnumerable<Ordering> GetFourOrderings()
		{
			return fourOrderings ?? (fourOrderings = new Ordering[1]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 4), OrderPlacement.After)
			});
		}

		public static IEnumerable<Ordering> GetNineOrderings()
		{
			return nineOrderings ?? (nineOrderings = new Ordering[1]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 9), OrderPlacement.After)
			});
		}

		public static IEnumerable<Ordering> GetThreeOrderings()
		{
			return threeOrderings ?? (threeOrderings = new Ordering[1]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 3), OrderPlacement.After)
			});
		}

		public static IEnumerable<Ordering> GetMixedEighteenOrderings()
		{
			// The only list with a Before ordering: it pairs one Before and one After ordering,
			// both from the same helper argument.
			return mixedEighteenOrderings ?? (mixedEighteenOrderings = new Ordering[2]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 18), OrderPlacement.Before),
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 18), OrderPlacement.After)
			});
		}

		public static IEnumerable<Ordering> GetNineteenOrderings()
		{
			// Built the same way as the other single-entry getters, with a different helper
			// argument.
			return nineteenOrderings ?? (nineteenOrderings = new Ordering[1]
			{
				new Ordering(mshtml.HTMLDocumentEvents2_onkeypressEventHandler.b("", 19), OrderPlacement.After)
			});
		}
	}
}
