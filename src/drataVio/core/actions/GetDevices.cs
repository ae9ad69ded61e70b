/*
 * Declares the answer of the device-list action: a Result that carries an array of UserDevice
 * entries, each with a name, model, token and Unity RuntimePlatform.
 */
using UnityEngine;

namespace drataVio.core.actions
{
    // Loads the devices linked to the player's account.
    public class GetDevices : AbstractAction<GetDevices.Result>
    {
        public class UserDevice
        {
            public string name;
            public string model;
            public string token;
            public RuntimePlatform platformID;
        }

        public class Result : AResult
        {
            public UserDevice[] devices;
        }
    }
}
