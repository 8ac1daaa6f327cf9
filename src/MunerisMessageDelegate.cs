/*
 * Handles Muneris message delivery. Failures are logged, and an empty batch is logged and ignored.
 * CREDIT messages grant their credit amount through GameController.GetVenderPoints and log an
 * analytics event, and MESSAGE messages are shown as an alert with a Close button.
 */
using UnityEngine;
using static Muneris;

class MunerisMessageDelegate : MessageListener
{
    public void OnMessagesFailed(string error)
    {
        Debug.LogError("! Failed to receive messages: " + error);
    }

    public void OnMessagesReceived(Message[] messages)
    {
        if (messages.Length == 0)
        {
            Debug.Log("- No messages...");
            return;
        }
        foreach (Message message in messages) 
        {
            Debug.Log("- Message Type: " + message.getMessageType());
            if(message.getMessageType() == MessageType.CREDIT)
            {
                Debug.Log("- Received " + message.GetCredits() + " points");
                GameController.GetVenderPoints((int)message.GetCredits());
                FlurryController.LogEvent("Muneris - Get Credits");
            } 
			if(message.getMessageType() == MessageType.MESSAGE)
			{				
				Muneris.DisplayAlert(message.GetSubject(), message.GetText(), null, "Close");
			}
        }
    }
}
