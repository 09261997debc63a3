/*
 * Serializable data for one campaign level: normal and grayed-out minimaps, two names, the
 * player's side and a lock flag. BLUE is zero, so it is the default side.
 */
using System;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    [Serializable]
    public struct CampaignLevelInfo
    {
        public enum EPlayerSide
        {
            BLUE = 0,
            RED = 1
        }

        public Sprite   minimap;
        public Sprite   grayedOutMinimap;
        public string   name;
        public string   onScreenName;
        public EPlayerSide playerSide;
        public bool     isLocked;
    }
}
