/*
 * Implements the Muneris message and takeover listener interfaces in one object. Takeover
 * callbacks just log, and ShouldShowTakeover always lets takeovers display. Every received message
 * is treated as a credit grant passed to GameController.GetVenderPoints, without checking its
 * type.
 */
using UnityEngine;
using static Muneris;

class MunerisOfferDelegate : MessageListener, TakeoverListener, OfferListener
{
    
	#region Takeover
	public void DidFailedToLoadTakeover() 
	{
        Debug.LogError("Takeover load has failed");
    }

    public void DidFinishedLoadingTakeover() 
	{
        Debug.Log("Takeover has finished loading");
    }

    public void OnDismissTakeover() 
	{
        Debug.Log("Takeover has been dismissed");
    }

    public bool ShouldShowTakeover() 
	{
        return true;
    }
	#endregion
	

    public void OnMessagesFailed(string error) 
	{
        Debug.LogError(error);
    }

    public void OnMessagesReceived(Message[] msg) 
	{
        foreach (Message message in msg) 
		{
            Debug.Log("- Offer Listener got credits: " + message.GetCredits());
            GameController.GetVenderPoints((int)message.GetCredits());
        }
    }

}
