/*
 * Singleton holding serializable groups of view tuning values set in the inspector.
 * LocationSelector reads InputViewParams.MaxTimeToChangeSelection as the delay between pad steps.
 */
using Zalronex.Core;
using System;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    public class ViewGlobalParams : Singleton<ViewGlobalParams>
    {
        public GameViewParams Params;
    }

    [Serializable]
    public class GameViewParams
    {
        public LocationViewParams LocationViewParams;
        public InputViewParams InputViewParams;
        public UIParams UIParams;
    }

    [Serializable]
    public class InputViewParams
    {
        /// <summary>
        /// Seconds the pad cursor waits after a step; UpdateNavigation subtracts Time.deltaTime
        /// from it until it drops below zero.
        /// </summary>
        public float MaxTimeToChangeSelection = 0.5f;
    }

    [Serializable]
    public class UIParams
    {
        public float UIColorTransitionTime = 0.5f;
        public Color RadialMenuDisabledColor = Color.gray;
    }

    [Serializable]
    public class LocationViewParams
    {
        public Color LocationDefaultColor;

        public Color LocationDetailsColor;
        /// <summary>
        /// Detail colours per player, indexed by PlayerId.
        /// </summary>
        public Color[] LocationDetailsColorForPlayer;

        public float ColorTransitionTime = 0.5f;
    }
}
