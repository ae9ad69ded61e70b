using System;
using UnityEngine;

namespace drataVio.core
{
    // Identifies this install to the server: a token made on the first start and kept in the DataStore.
    public class DeviceIdentifier
    {
        private const string TOKEN_KEY = "deviceToken";

        private readonly string _token;

        private DeviceIdentifier(string token)
        {
            _token = token;
        }

        public static DeviceIdentifier Get()
        {
            string token = DataStore.GetString(TOKEN_KEY, null);
            if (string.IsNullOrEmpty(token))
            {
                token = Guid.NewGuid().ToString("N");
                DataStore.SetString(TOKEN_KEY, token);
            }
            return new DeviceIdentifier(token);
        }

        public string GetPlatformName()
        {
            return Application.platform.ToString();
        }

        public string GetToken()
        {
            return _token;
        }
    }
}
