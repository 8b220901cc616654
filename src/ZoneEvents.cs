/*
 * Event-argument classes that turn a string-keyed dictionary, passed as the first element of args,
 * into typed results. Each CreateEvent factory except ConnectEventArgs's returns null when args is
 * empty or its first item is not such a dictionary. Dialog query results split on an "err" key,
 * and ad offer results take their error type from a separate string and read user, coin and offer
 * data. Connect and bonus events carry no parsed payload.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class DialogQueryEventArgs : EventArgs
{
	public readonly bool HasError;
	public readonly string Message = string.Empty;
	public readonly Dictionary<string, object> Payload;

	public DialogQueryEventArgs(Dictionary<string, object> payload)
	{
		if (payload != null)
		{
			// With "err" present, Payload stays null; Message becomes null if "msg" is not a
			// string, and stays empty if "msg" is absent.
			if (payload.ContainsKey("err"))
			{
				HasError = true;
				if (payload.ContainsKey("msg"))
				{
					Message = payload["msg"] as string;
				}
			}
			else
			{
				Payload = payload;
			}
		}
	}

	public static EventArgs CreateEvent(string eventName, string jsonPayload, params object[] args)
	{
		if (args != null && args.Length > 0)
		{
			var payload = args[0] as Dictionary<string, object>;
			if (payload != null)
			{
				return new DialogQueryEventArgs(payload);
			}
		}
		return null;
	}
}

public class AdOfferResultEventArgs : EventArgs
{
	public readonly PayloadUserObject PlayerObject = null;
	public readonly OfferInfo[] Offers;
	public readonly uint Coins;
	public readonly AdOfferResultErrorType ErrorType;

	public enum AdOfferResultErrorType
	{
		None,
		Unknown,

		[StringValue("No uncredited transactions found")]
		NoneFound
	}

	public AdOfferResultEventArgs(Dictionary<string, object> payload, string error)
	{
		ErrorType = AdOfferResultErrorType.None;

		// Only text containing "Error" counts as an error; it becomes NoneFound if it also
		// contains NoneFound's ToStringValue text, otherwise Unknown.
		if (!string.IsNullOrEmpty(error) && error.Contains("Error"))
		{
			if (error.Contains(AdOfferResultErrorType.NoneFound.ToStringValue()))
			{
				ErrorType = AdOfferResultErrorType.NoneFound;
			}
			else
			{
				ErrorType = AdOfferResultErrorType.Unknown;
			}
		}

		PlayerObject = null;
		if (payload.ContainsKey(PayloadManager.USER))
		{
			PlayerObject = PayloadManager.Instance.ParseUserPayload(payload);
		}

		Coins = 0;
		if (payload.ContainsKey("data"))
		{
			var data = payload["data"] as Dictionary<string, object>;
			if (data.ContainsKey("awards"))
			{
				var awards = data["awards"] as Dictionary<string, object>;
				if (awards.ContainsKey("c1"))
				{
					// Parses the value's text form, so "250" gives 250; negative or non-numeric
					// text throws.
					Coins = uint.Parse (awards["c1"].ToString());
				}
			}
			if (data.ContainsKey("offers"))
			{
				var offers = data["offers"] as List<object>;
				// One OfferInfo per list entry, each filled through SetValues; Offers stays null
				// without an "offers" key.
				Offers = new OfferInfo[offers.Count];
				for (int i = 0; i < offers.Count; i++)
				{
					Offers[i] = new OfferInfo();
					Offers[i].SetValues(offers[i] as Dictionary<string, object>);
				}
			}
		}
	}

	public static EventArgs CreateEvent(string eventName, string jsonPayload, params object[] args)
	{
		if (args != null && args.Length > 0)
		{
			var payload = args[0] as Dictionary<string, object>;
			if (payload != null)
			{
				// The jsonPayload argument is what the constructor checks as the error text.
				return new AdOfferResultEventArgs(payload, jsonPayload);
			}
		}
		return null;
	}

	public class OfferInfo : JsonBackedClass
	{
		public OfferInfo() : base() { }

		/// <summary>
		/// The JsonName attributes map each property to its key in an offer dictionary.
		/// </summary>
		[JsonName("offerId")]
		public string OfferId { get; private set; }

		[JsonName("transactionId")]
		public string TransactionId { get; private set; }

		[JsonName("coins")]
		public int Coins { get; private set; }
	}
}

public class ConnectEventArgs : EventArgs
{
	public ConnectEventArgs() { }

	public static EventArgs CreateEvent(string eventName, string jsonPayload, params object[] args)
	{
		return new ConnectEventArgs();
	}
}

public class BonusAwardedEventArgs : EventArgs
{
	public readonly PayloadUserObject Payload;
	public readonly ulong BonusCoins;

	/// <summary>
	/// Built directly from already-parsed values; no factory parses a payload for it.
	/// </summary>
	public BonusAwardedEventArgs(PayloadUserObject payload, ulong bonusCoins)
	{
		Payload = payload;
		BonusCoins = bonusCoins;
	}
}
