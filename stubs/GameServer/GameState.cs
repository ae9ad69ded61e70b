// Plain stand-in of the game's server, not the real one: the player's state in memory, and what each
// action changes in it in the plainest way.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace gameServer
{
    public class GameState
    {
        private static readonly string[] MODELS = { "user", "town", "con", "i18n", "group", "payment" };

        private readonly JObject _state;
        private JArray _events;

        public GameState(string json)
        {
            _state = JObject.Parse(json);
        }

        private JObject user => (JObject)_state["user"];
        private JObject town => (JObject)_state["town"];
        private JObject wares => (JObject)town["wares"];

        // The Response JSON of one action: its result, the current models and the events it caused.
        public string Run(string action, JObject p)
        {
            lock (_state)
            {
                _events = new JArray();
                var response = new JObject();
                try
                {
                    FinishDue();
                    response["result"] = Do(action, p);
                    response["statusCode"] = "OK";
                }
                catch (Exception e)
                {
                    response["statusCode"] = "ERROR";
                    response["message"] = action + " failed: " + e.Message;
                }
                var models = new JObject();
                foreach (string name in MODELS)
                {
                    models[name] = _state[name];
                }
                response["models"] = models;
                response["events"] = _events;
                return response.ToString(Formatting.None);
            }
        }

        private JObject Do(string action, JObject p)
        {
            var result = new JObject();
            switch (action)
            {
                case "initApp":
                    // the device that logs in is linked to the account
                    if (Device((string)p["token"]) == null)
                    {
                        string platform = (string)p["platform"];
                        Devices().Add(new JObject { { "name", platform }, { "model", platform }, { "token", p["token"] }, { "platformID", platform } });
                    }
                    break;
                case "getDevices":
                    result["devices"] = Devices();
                    break;
                case "renameDevice":
                    Device((string)p["token"])["name"] = p["name"];
                    break;
                case "deleteDevice":
                    Device((string)p["token"]).Remove();
                    break;
                case "markBattlesRead":
                    user["numUnreadBattles"] = 0;
                    break;
                case "upgradeBuilding":
                    StartUpgrade((string)p["building"]);
                    break;
                case "buyAndStartBuilding":
                    // the coins pay the missing wares and free the builder
                    Pay((int)p["coins"]);
                    foreach (JObject next in Nexts().ToList())
                    {
                        Finish(next);
                    }
                    StartUpgrade((string)p["building"]);
                    break;
                case "finishNext":
                    JObject finished = Next((int)p["nextID"]);
                    double minutes = Math.Max(0, ((DateTime)finished["end"] - DateTime.UtcNow).TotalMinutes);
                    Pay((int)Math.Ceiling(minutes) * (int)_state["con"]["game"]["coinsPerMinute"]);
                    Finish(finished);
                    break;
                case "consumeInventoryItem":
                    result["deltaCharges"] = Consume((string)p["clazz"], (string)p["type"], (string)p["targetId"]);
                    break;
                case "checkGooglePlayConnection":
                case "addCredentialsGooglePlay":
                case "addDeviceWithGooglePlay":
                    return GooglePlay(action, (string)p["playerId"]);
                default:
                    if (action.StartsWith("claimVideoReward"))
                    {
                        ClaimVideoReward(action.Substring("claimVideoReward".Length));
                    }
                    break;
            }
            return result;
        }

        // Takes the coins; a price above the player's coins fails before anything changes.
        private void Pay(int coins)
        {
            if (coins > (int)user["coin"])
            {
                throw new InvalidOperationException("the price of " + coins + " coins is more than the player's " + user["coin"] + " coins");
            }
            user["coin"] = (int)user["coin"] - coins;
        }

        private JArray Devices()
        {
            return (JArray)_state["devices"];
        }

        private JToken Device(string token)
        {
            return Devices().FirstOrDefault(d => (string)d["token"] == token);
        }

        private JArray Nexts()
        {
            return (JArray)town["nexts"];
        }

        private JObject Next(int nextID)
        {
            return (JObject)Nexts().First(n => (int)n["nextID"] == nextID);
        }

        private JObject Building(string name)
        {
            return (JObject)town["buildings"].First(b => (string)b["name"] == name);
        }

        // Pays the upgrade costs with the town's wares and starts the upgrade: 10 minutes per level.
        private void StartUpgrade(string name)
        {
            JObject building = Building(name);
            foreach (JProperty cost in building["upgradeCosts"])
            {
                wares[cost.Name] = Math.Max(0, (int)wares[cost.Name] - (int)cost.Value);
            }
            int nextID = (int)_state["lastNextID"] + 1;
            _state["lastNextID"] = nextID;
            Nexts().Add(new JObject
            {
                { "nextID", nextID },
                { "building", name },
                { "end", DateTime.UtcNow.AddMinutes(10 * (int)building["level"]) }
            });
        }

        // The upgrade ends: the building gains a level and its next upgrade costs twice as much.
        private void Finish(JObject next)
        {
            JObject building = Building((string)next["building"]);
            int level = (int)building["level"] + 1;
            building["level"] = level;
            foreach (JProperty cost in building["upgradeCosts"])
            {
                cost.Value = (int)cost.Value * 2;
            }
            next.Remove();
            if ((string)building["name"] == "main")
            {
                _events.Add(new JObject { { "$type", "mainLevel" }, { "level", level } });
            }
        }

        // Upgrades whose time is up end, and duration items whose time is up are gone.
        private void FinishDue()
        {
            foreach (JObject next in Nexts().Where(n => (DateTime)n["end"] <= DateTime.UtcNow).ToList())
            {
                Finish(next);
            }
            var durationItems = (JObject)user["durationItems"];
            foreach (JProperty item in durationItems.Properties().Where(i => (DateTime)i.Value <= DateTime.UtcNow).ToList())
            {
                item.Remove();
            }
        }

        // Starts a duration item, or adds its duration to the running one.
        private void Extend(string type)
        {
            var durationItems = (JObject)user["durationItems"];
            DateTime end = durationItems[type] == null ? DateTime.UtcNow : (DateTime)durationItems[type];
            durationItems[type] = end.AddSeconds((int)_state["con"]["durationItems"][type]["duration"]);
        }

        // One production run of the ware arrives, up to the storage cap.
        private void Produce(string ware)
        {
            wares[ware] = Math.Min((int)town["maxWares"][ware], (int)wares[ware] + (int)town["maxProduction"][ware]);
        }

        private void ClaimVideoReward(string type)
        {
            user["rewardedVideoToken"] = (int)user["rewardedVideoToken"] - 1;
            switch (type)
            {
                case "Coin":
                    int coins = (int)_state["con"]["game"]["videoRewardCoins"];
                    user["coin"] = (int)user["coin"] + coins;
                    _events.Add(new JObject { { "$type", "freeCoinEarn" }, { "coin", coins }, { "clazz", "videoReward" } });
                    break;
                case "RankBoost":
                    Extend("rankBoost");
                    break;
                case "SalesBoost":
                    Extend("salesBoost");
                    break;
            }
        }

        // Uses one charge of the item on its target; 0 charges used when the player has none.
        private int Consume(string clazz, string type, string targetId)
        {
            JToken item = _state["inventory"].FirstOrDefault(i => (string)i["clazz"] == clazz && (string)i["type"] == type && (int)i["charges"] > 0);
            if (item == null)
            {
                return 0;
            }
            item["charges"] = (int)item["charges"] - 1;
            switch (clazz)
            {
                case "constructionTime":
                    Finish(Next(int.Parse(targetId)));
                    break;
                case "avatarItemChoice":
                    ((JArray)user["avatarItems"]).Add(int.Parse(targetId));
                    break;
                case "durationItem":
                    Extend(type);
                    break;
                case "production":
                    foreach (JProperty ware in ((JObject)town["maxProduction"]).Properties())
                    {
                        if (type == "all" || type == ware.Name)
                        {
                            Produce(ware.Name);
                        }
                    }
                    break;
                case "resource":
                    if (type == "coin")
                    {
                        user["coin"] = (int)user["coin"] + (int)item["amount"];
                    }
                    else
                    {
                        wares[type] = Math.Min((int)town["maxWares"][type], (int)wares[type] + (int)item["amount"]);
                    }
                    break;
                case "units":
                    town["recruitableUnits"]["battle"] = (int)town["recruitableUnits"]["battle"] + (int)item["amount"];
                    break;
            }
            return 1;
        }

        // The account has one Google Play player at most: none, this one, or another one. The players in
        // "otherAccounts" belong to other accounts; adding the device with one moves the device to its account,
        // and the player linked before stays with the account left.
        private JObject GooglePlay(string action, string playerId)
        {
            JObject googlePlay = (JObject)_state["googlePlay"];
            var otherAccounts = (JArray)googlePlay["otherAccounts"];
            JToken other = otherAccounts.FirstOrDefault(id => (string)id == playerId);
            string linked = (string)googlePlay["playerId"];
            if (action == "addDeviceWithGooglePlay" || action == "addCredentialsGooglePlay" && linked == null && other == null)
            {
                other?.Remove();
                other = null;
                if (linked != null && linked != playerId)
                {
                    otherAccounts.Add(linked);
                }
                googlePlay["playerId"] = linked = playerId;
            }
            var result = new JObject();
            if (other != null)
            {
                result["accountStatus"] = "migration";
            }
            else if (linked == null)
            {
                result["accountStatus"] = "notregistered";
            }
            else if (linked != playerId)
            {
                result["accountStatus"] = "otherAccount";
            }
            else
            {
                result["accountStatus"] = "linked";
                result["achievements"] = googlePlay["achievements"];
                result["rankings"] = googlePlay["rankings"];
            }
            return result;
        }
    }
}
