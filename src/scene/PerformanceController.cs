/*
 * Chooses between rich and cheap rendering setups according to device capability. Awake registers
 * each feature with a check, an activate action and a deactivate action. Once
 * GameController.startPromise resolves in GameController.Start, every registered feature runs its
 * check. Callers can then force a feature on or off and later revert to the checked result.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using drataVio.core;
using RSG;
using UnityEngine;

namespace scene {
public class PerformanceController : MonoBehaviour {
    private readonly List<Feature> _featureList = new List<Feature>();

    [Header("Water")]
    public GameObject waterWithDepth;
    public DepthCamera depthCamera;
    public GameObject staticWater;
    public DepthCamera flyinDepthCamera;

    /// <summary>
    /// Linear search by type; returns null when no feature of that type is registered.
    /// </summary>
    [UsedImplicitly]
    public Feature GetFeature(FeatureType type) {
        foreach (var feature in _featureList) {
            if (feature.GetFeatureType() == type) {
                return feature;
            }
        }
        return null;
    }

    private void Awake() {
        // Water needs more than 2048 MB of system memory and depth render texture support, so a
        // device reporting exactly 2048 gets the static water. Activation swaps the static water
        // for the depth version and enables both depth cameras.
        _featureList.Add(new Feature(FeatureType.Water, 
            () =>
                SystemInfo.systemMemorySize > 2048 
                && SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth),
            () => {
                staticWater.SetActive(false);
                waterWithDepth.SetActive(true);
                depthCamera.SetActive(true);
                flyinDepthCamera.SetActive(true);
            },
            () => {
                staticWater.SetActive(true);
                waterWithDepth.SetActive(false);
                depthCamera.SetActive(false);
                flyinDepthCamera.SetActive(false);
            }));

        GameController.startPromise.Then(() => {
            foreach (var feature in _featureList) {
                feature.Init();
            }
        }).Done();
    }

    public sealed class Feature {
        private readonly FeatureType _type;
        private readonly Func<bool> _checkFunc;
        private readonly Action _activateFunc;
        private readonly Action _deactivateFunc;
        /// <summary>
        /// Result of the last Init. Overrides leave it untouched so that RevertOverride can restore
        /// it.
        /// </summary>
        private bool _active;

        public Feature(FeatureType type, Func<bool> checkFunc, Action activate, Action deactivate) {
            _type = type;
            _checkFunc = checkFunc;
            _activateFunc = activate;
            _deactivateFunc = deactivate;
        }

        public void Init() {
            if (_checkFunc()) {
                _activateFunc();
                _active = true;
            } else {
                _deactivateFunc();
                _active = false;
            }
        }

        /// <summary>
        /// Applies the chosen setup without recording it.
        /// </summary>
        public void OverrideWith(bool on) {
            if (on) {
                _activateFunc();
            } else {
                _deactivateFunc();
            }
        }

        public void RevertOverride() {
            if (_active) {
                _activateFunc();
            } else {
                _deactivateFunc();
            }
        }

        [UsedImplicitly]
        public FeatureType GetFeatureType()
            => _type;
    }

    public enum FeatureType {
        Water
    }
}
}
