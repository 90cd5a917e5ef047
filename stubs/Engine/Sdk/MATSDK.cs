// Stand-in for the MAT (Tune) attribution SDK: each call is kept in a list, as the service would
// receive it.
using System;
using System.Collections.Generic;

namespace MATSDK
{
	public static class MATBinding
	{
		// Every call, as "method: arguments".
		public static readonly List<string> calls = new List<string>();

		public static void Init(string advertiserId, string conversionKey) { calls.Add("Init: " + advertiserId); }

		public static void MeasureSession() { calls.Add("MeasureSession"); }

		public static void MeasureEvent(string eventName) { MeasureEvent(new MATEvent(eventName)); }

		public static void MeasureEvent(MATEvent ev) { calls.Add("MeasureEvent: " + ev.name + (ev.revenue != null ? " " + ev.revenue + " " + ev.currencyCode : "")); }
	}

	public class MATEvent
	{
		public string name;
		public double? revenue, rating;
		public string currencyCode, advertiserRefId, contentType, contentId, searchString;
		public string attribute1, attribute2, attribute3, attribute4, attribute5;
		public DateTime? date1, date2;
		public int? level, quantity, transactionState;
		public MATItem[] eventItems;

		public MATEvent(string name) { this.name = name; }
	}

	public class MATItem
	{
		public string name;
		public int? quantity;
		public double? unitPrice, revenue;
	}
}
