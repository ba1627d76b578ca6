/*
 * Supplies the fixed sprite name that GameServiceButton puts on its service icon.
 */
using UnityEngine;





namespace BloomixQuest.UI.Utils
{
    public static class SpriteNamesHelper
    {

        public static string GetGameCenterIcon()
        {
            string str = "icon_playgames";
            
            return str;
        }
        
    }
}
