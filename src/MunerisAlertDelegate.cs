using UnityEngine;
using Muneris;

class MunerisAlertDelegate: AlertListener 
{
    public void OnAlertClosed(string option)
    {
        GameController.IntrepretMunerisAlertOption(option);
    }
}
