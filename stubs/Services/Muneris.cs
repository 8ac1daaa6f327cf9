// Stand-in for the Muneris SDK (offers, purchases, messages, alerts, takeovers), which can't be
// had here. One global class with its listener interfaces and Message types nested. Purchases
// answer unpaid: the object named PurchaseController gets onPurchaseFailed. Only a test's own
// call (paidForTest) makes one succeed. Offers and messages are empty unless a test queues some.
// LoadTakeover always fails: there is no takeover to give.
using System.Collections.Generic;
using UnityEngine;

public static class Muneris
{
	public interface AlertListener { void OnAlertClosed(string option); }
	public interface MessageListener { void OnMessagesFailed(string error); void OnMessagesReceived(Message[] messages); }
	public interface TakeoverListener
	{
		void DidFailedToLoadTakeover();
		void DidFinishedLoadingTakeover();
		void OnDismissTakeover();
		bool ShouldShowTakeover();
	}
	public interface OfferListener { }

	public enum MessageType { CREDIT, MESSAGE }

	public class Message
	{
		public MessageType type;
		public long credits;
		public string subject = string.Empty, text = string.Empty;
		public MessageType getMessageType() { return type; }
		public long GetCredits() { return credits; }
		public string GetSubject() { return subject; }
		public string GetText() { return text; }
	}

	public class Alert { public string title, message, button; public AlertListener listener; }

	/// <summary>Set by a test's own call only: the next purchases succeed.</summary>
	public static bool paidForTest;
	public static readonly List<Message> queuedMessages = new List<Message>();
	public static readonly List<Message> queuedOffers = new List<Message>();
	public static readonly List<Alert> alerts = new List<Alert>();

	public static void DisplayAlert(string title, string message, AlertListener listener, string button)
	{
		alerts.Add(new Alert { title = title, message = message, listener = listener, button = button });
		System.Console.WriteLine("alert: " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message + " [" + button + "]");
		if (listener != null) listener.OnAlertClosed(button);
	}

	public static bool HasOffers() { return queuedOffers.Count > 0; }

	public static void ShowOffers(MessageListener listener)
	{
		Message[] offers = queuedOffers.ToArray();
		queuedOffers.Clear();
		listener.OnMessagesReceived(offers);
	}

	public static void RequestPurchase(string productId)
	{
		GameObject receiver = GameObject.Find("PurchaseController");
		if (receiver != null) receiver.SendMessage(paidForTest ? "onPurchaseSucceeded" : "onPurchaseFailed", productId);
	}

	/// <summary>Hands the queued messages to the listener.</summary>
	public static void CheckMessages(MessageListener listener)
	{
		Message[] messages = queuedMessages.ToArray();
		queuedMessages.Clear();
		listener.OnMessagesReceived(messages);
	}

	public static void LoadTakeover(string zone, TakeoverListener listener)
	{
		listener.DidFailedToLoadTakeover();
	}
}
