/*
 * Refreshes the town's visuals from a user profile: side buildings by main level, then citizens,
 * decorations and port ships. In registered mode it listens for user or town model changes and
 * refreshes for Models.user with citizens and ships on. SetSimple instead unregisters and
 * refreshes once for a given profile with the chosen options. Mesh combiners run again only when
 * the built state actually changes.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.models;
using drataVio.models.profiles;
using UnityEngine;
using town.citizens;

namespace town.environment
{
    public class EnvironmentController : MonoBehaviour
    {
        /// <summary>
        /// Main-level thresholds: the number of side buildings equals the number of thresholds the
        /// main level has reached.
        /// </summary>
        static readonly int[] SIDE_BY_MAIN_LEVEL = { 2, 4, 6, 8, 10, 14, 18, 22, 26, 30, 35, 40 };
        
        [SerializeField]
        CitizenSystemController _citizenSystem;
        
        [SerializeField]
        scene.PortShipSystem _portShipSystem;

        [SerializeField]
        private SideBuilding[] sideBuildings;
        
        [SerializeField]
        private MeshCombiner sideBuildingMeshCombiner;
        
        [SerializeField]
        private ATownDecoration[] townDecorations;
        
        [SerializeField]
        private MeshCombiner townDecorationMeshCombiner;

        private bool _registered;
        private bool _profileChanged;
        /// <summary>
        /// Both fields start at -1, so the first Refresh counts as a new user and always applies
        /// the side-building count.
        /// </summary>
        private int _userID = -1;
        private int _numSideBuildings = -1;
        
        public void Register()
        {
            if (_registered)
            {
                return;
            }

            _registered = true;
            // Model types are combined with OR so a single listener covers changes to either the
            // user or the town.
            Models.AddListener(Models.Types.user | Models.Types.town, OnUserOrTownChanged);
        }
        
        public void Unregister()
        {
            if (!_registered)
            {
                return;
            }

            Models.RemoveListener(OnUserOrTownChanged);
            _registered = false;
        }

        public void SetSimple(IUserProfileable userProfileable, bool withCitizens, bool withPortShips)
        {
            Unregister();
            Refresh(userProfileable, withCitizens, withPortShips);
        }

        public static int GetNumSideBuildings(Dictionary<string, int> builtBuildings)
        {
            // Example: main level 5 passes 2 and 4 and stops at 6, giving 2. Level 1 gives 0,
            // level 40 or more gives 12, and no "main" entry gives 0.
            int mainLevel;
            if (!builtBuildings.TryGetValue("main", out mainLevel))
            {
                return 0;
            }

            for (int i = 0, len = SIDE_BY_MAIN_LEVEL.Length; i < len; i++)
            {
                if (mainLevel < SIDE_BY_MAIN_LEVEL[i])
                {
                    return i;
                }
            }
            
            return SIDE_BY_MAIN_LEVEL.Length;
        }

        public void ShowCitizens(IUserProfileable userProfileable)
        {
            _citizenSystem.Show(userProfileable);
        }

        public void HideCitizens()
        {
            _citizenSystem.Hide();
        }

        public void EnablePortShips(bool enable)
        {
            _portShipSystem.Enable(enable);
        }

        private void OnUserOrTownChanged()
        {
            Refresh(Models.user, true, true);
        }

        private void Refresh(IUserProfileable userProfileable, bool withCitizens, bool withPortShips)
        {
            // Set when the profile belongs to a different user than the last refresh; port ships
            // use it to decide whether to reset.
            _profileChanged = _userID != userProfileable.userID;
            _userID = userProfileable.userID;
            
            RefreshSideBuildings(userProfileable);
            RefreshCitizens(userProfileable, withCitizens);
            RefreshTownDecoration(userProfileable);
            RefreshPortshipSystem(userProfileable, withPortShips);
        }

        private void RefreshCitizens(IUserProfileable profile, bool withCitizens)
        {
            if (withCitizens)
            {
                ShowCitizens(profile);
            }
            else
            {
                HideCitizens();
            }
        }

        private void RefreshSideBuildings(IUserProfileable profile)
        {
            var numSideBuildings = GetNumSideBuildings(profile.builtBuildings);
            // Returns early when the count is unchanged, which avoids repeating the status updates
            // and the mesh combine.
            if (numSideBuildings == _numSideBuildings)
            {
                return;
            }

            _numSideBuildings = numSideBuildings;
            for (var i = 0; i < sideBuildings.Length; i++)
            {
                sideBuildings[i].SetStatus(i < numSideBuildings);
            }
            
            profile.builtBuildings.TryGetValue("main", out var mainLevel);
            Debug.Log($"mainLevel = {mainLevel}, numSideBuildings = {numSideBuildings}");
            
            // Combines only after every side building's status is set, so the merged mesh reflects
            // the new count.
            sideBuildingMeshCombiner.Combine();
        }
        
        private void RefreshTownDecoration(IUserProfileable profile)
        {
            var hasChanged = false;
            
            foreach (var td in townDecorations)
            {
                // Each decoration's active state is compared before and after MaybeShow, so the
                // combiner runs only if at least one decoration actually changed.
                var wasActive = td.gameObject.activeSelf;
                td.MaybeShow(profile);
                
                if (wasActive != td.gameObject.activeSelf)
                {
                    hasChanged = true;
                }
            }

            if (hasChanged)
            {
                townDecorationMeshCombiner.Combine();
            }
        }
        
        private void RefreshPortshipSystem(IUserProfileable profile, bool withPortShips)
        {
            if (_profileChanged)
            {
                // Port ships are reset only when the user changes, not on every refresh for the
                // same user.
                _portShipSystem.Reset();
            }

            _portShipSystem.Enable(withPortShips);

            if (withPortShips)
            {
                // Spawn rates follow the sum of all building levels. For example, main at 5 and
                // trainingGrounds at 3 give 8.
                _portShipSystem.AdjustSpawnRates(profile.builtBuildings.Sum(x => x.Value));
            }
        }
    }
}
