/*
 * Forwards the option chosen when a Muneris alert closes to GameController for handling.
 */
using UnityEngine;
using static Muneris;

class MunerisAlertDelegate: AlertListener 
{
    public void OnAlertClosed(string option)
    {
        GameController.IntrepretMunerisAlertOption(option);
    }
}
