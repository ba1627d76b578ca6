/*
 * Sets the look of the map's paths between levels from one level's status at a time. UpdateView
 * matches the level name against fixed cases. Each case restyles the path leading into that level
 * and the paths leading out of it, turning the AnimateMoveShader on or off and swapping the
 * MeshRenderer material among the four serialized materials. Most paths are touched by two cases:
 * the one for the level they leave and the one for the level they reach. So when UpdateView is
 * called once per level, the later call decides how a shared path looks.
 */
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.MissionGoals;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI;
using UnityEngine;

namespace BloomixQuest.UI.MapMenu
{
    public class MapScenePathView : MonoBehaviour
    {
        /// <summary>
        /// The four materials stand for path states: defaultPathMaterial for a path not yet open,
        /// unlockPathMaterial for an open path, completePathMatetial for a path whose target level
        /// is completed, and unlockArenaPathMatetial for a branch to the arena once its source
        /// level is completed.
        /// </summary>
        [SerializeField]
        private Material defaultPathMaterial;
        [SerializeField]
        private Material completePathMatetial;
        [SerializeField]
        private Material unlockPathMaterial;
        [SerializeField]
        private Material unlockArenaPathMatetial;
        /// <summary>
        /// Each path field names the two points it joins, as level numbers or Arena. Every one must
        /// hold an AnimateMoveShader and a MeshRenderer, because GetComponent returns null when one
        /// is missing, and setting enabled or material on that null then throws a
        /// NullReferenceException.
        /// </summary>
        [SerializeField]
        private GameObject path_1_1_to_2_1;
        [SerializeField]
        private GameObject path_2_1_to_2_2;
        [SerializeField]
        private GameObject path_2_2_to_Arena;
        [SerializeField]
        private GameObject path_2_2_to_2_3;
        [SerializeField]
        private GameObject path_2_3_to_Arena;
        [SerializeField]
        private GameObject path_2_3_to_2_4;
        [SerializeField]
        private GameObject path_2_4_to_2_5;
        [SerializeField]
        private GameObject path_2_5_to_Arena;
        [SerializeField]
        private GameObject path_2_5_to_3_1;
        [SerializeField]
        private GameObject path_3_1_to_3_2;
        [SerializeField]
        private GameObject path_3_2_to_3_3;
        [SerializeField]
        private GameObject path_3_3_to_Arena;
        [SerializeField]
        private GameObject path_3_3_to_4_1;
        [SerializeField]
        private GameObject path_4_1_to_4_2;
        [SerializeField]
        private GameObject path_4_2_to_4_3;
        [SerializeField]
        private GameObject path_4_3_to_Arena;
        [SerializeField]
        private GameObject path_4_3_to_5_1;
        [SerializeField]
        private GameObject path_5_1_to_5_2;
        [SerializeField]
        private GameObject path_5_2_to_6_1;
        [SerializeField]
        private GameObject path_6_1_to_6_2;
        [SerializeField]
        private GameObject path_6_2_to_6_3;
        [SerializeField]
        private GameObject path_6_3_to_Arena;

        /// <summary>
        /// Only Status and Name are read from the item. Status is reduced to isUnlock and
        /// isComplete; any other status leaves both false, so the level's paths get the default
        /// material and no animation. Example: level 2.3 Unlocked gives isActive true and
        /// isComplete false, so path_2_2_to_2_3 animates with unlockPathMaterial while
        /// path_2_3_to_2_4 and path_2_3_to_Arena stop and take defaultPathMaterial.
        /// </summary>
        public void UpdateView(LevelItem levelItem)
        {
            var isUnlock = (levelItem.Status == LevelStatus.Unlocked);
            var isComplete = levelItem.Status == LevelStatus.Completed;
            var isActive = isUnlock || isComplete;

            // Names must match exactly, such as "2.1". There is no case for an arena level, so an
            // arena branch changes only through the level it leaves.
            switch (levelItem.Name)
            {
                // Level 1.1 has no path leading into it, so it only styles its outgoing path.
                // Unlike the other cases, it opens that path as soon as 1.1 is unlocked, using
                // isActive rather than isComplete.
                case "1.1":
                    this.path_1_1_to_2_1.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_1_1_to_2_1.GetComponent<MeshRenderer>().material = isActive ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                // From here on each case follows one pattern: the incoming path animates while the
                // level is unlocked or completed, and each outgoing path opens only once this
                // level is completed.
                case "2.1":
                    // This path is also written by the 1.1 case. If 2.1 is completed and the 1.1
                    // call comes after this one, 1.1 resets the path to unlockPathMaterial and the
                    // completePathMatetial set here is lost.
                    this.path_1_1_to_2_1.GetComponent<AnimateMoveShader>().enabled = isActive;
                    // The path into this level shows as complete once it is completed, as unlocked
                    // while it is unlocked, and as default while it is locked.
                    this.path_1_1_to_2_1.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    // This outgoing path is also written by the 2.2 case. When 2.2 is unlocked,
                    // that case leaves it animating with unlockPathMaterial, which matches what
                    // this line sets for a completed 2.1.
                    this.path_2_1_to_2_2.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_2_1_to_2_2.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "2.2":

                    this.path_2_1_to_2_2.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_2_1_to_2_2.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_2_2_to_2_3.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_2_2_to_2_3.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;

                    // For 2.2 the arena branch animates while the level is unlocked or completed.
                    // Its material is the arena material once the level is completed, and default
                    // before.
                    this.path_2_2_to_Arena.GetComponent<AnimateMoveShader>().enabled = isUnlock || isComplete;
                    this.path_2_2_to_Arena.GetComponent<MeshRenderer>().material = isComplete ? this.unlockArenaPathMatetial : this.defaultPathMaterial; 
                    break;
                case "2.3":

                    this.path_2_2_to_2_3.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_2_2_to_2_3.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_2_3_to_2_4.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_2_3_to_2_4.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;

                    // Unlike the 2.2 branch, this arena branch animates only after 2.3 is
                    // completed, so while 2.3 is just unlocked it stays still with
                    // defaultPathMaterial.
                    this.path_2_3_to_Arena.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_2_3_to_Arena.GetComponent<MeshRenderer>().material = isComplete ? this.unlockArenaPathMatetial : this.defaultPathMaterial;

                    break;
                case "2.4":
                    this.path_2_3_to_2_4.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_2_3_to_2_4.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_2_4_to_2_5.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_2_4_to_2_5.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "2.5":
                    this.path_2_4_to_2_5.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_2_4_to_2_5.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    // Completing 2.5 opens two ways at once: the path on to 3.1 and the branch to
                    // the arena.
                    this.path_2_5_to_3_1.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_2_5_to_3_1.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_2_5_to_Arena.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_2_5_to_Arena.GetComponent<MeshRenderer>().material = isComplete ? this.unlockArenaPathMatetial : this.defaultPathMaterial;
                    break;
                // The cases from 3.1 on repeat the same incoming and outgoing pattern. Arena
                // branches leave only 3.3, 4.3 and 6.3.
                case "3.1":
                    this.path_2_5_to_3_1.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_2_5_to_3_1.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_3_1_to_3_2.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_3_1_to_3_2.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "3.2":
                    this.path_3_1_to_3_2.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_3_1_to_3_2.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_3_2_to_3_3.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_3_2_to_3_3.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "3.3":
                    this.path_3_2_to_3_3.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_3_2_to_3_3.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_3_3_to_4_1.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_3_3_to_4_1.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_3_3_to_Arena.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_3_3_to_Arena.GetComponent<MeshRenderer>().material = isComplete ? this.unlockArenaPathMatetial : this.defaultPathMaterial;
                    break;
                case "4.1":
                    this.path_3_3_to_4_1.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_3_3_to_4_1.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_4_1_to_4_2.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_4_1_to_4_2.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "4.2":
                    this.path_4_1_to_4_2.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_4_1_to_4_2.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_4_2_to_4_3.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_4_2_to_4_3.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "4.3":
                    this.path_4_2_to_4_3.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_4_2_to_4_3.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_4_3_to_5_1.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_4_3_to_5_1.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_4_3_to_Arena.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_4_3_to_Arena.GetComponent<MeshRenderer>().material = isComplete ? this.unlockArenaPathMatetial : this.defaultPathMaterial;
                    break;
                case "5.1":
                    this.path_4_3_to_5_1.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_4_3_to_5_1.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_5_1_to_5_2.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_5_1_to_5_2.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                // Level 5.2 leads straight to 6.1 with no arena branch, as does 5.1 to 5.2.
                case "5.2":
                    this.path_5_1_to_5_2.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_5_1_to_5_2.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_5_2_to_6_1.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_5_2_to_6_1.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "6.1":
                    this.path_5_2_to_6_1.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_5_2_to_6_1.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_6_1_to_6_2.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_6_1_to_6_2.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                case "6.2":
                    this.path_6_1_to_6_2.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_6_1_to_6_2.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_6_2_to_6_3.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_6_2_to_6_3.GetComponent<MeshRenderer>().material = isComplete ? this.unlockPathMaterial : this.defaultPathMaterial;
                    break;
                // Level 6.3 is the last case and has no path on to a further level; its only
                // outgoing path is the arena branch, which opens when 6.3 is completed.
                case "6.3":
                    this.path_6_2_to_6_3.GetComponent<AnimateMoveShader>().enabled = isActive;
                    this.path_6_2_to_6_3.GetComponent<MeshRenderer>().material = isComplete ? this.completePathMatetial : isUnlock ? this.unlockPathMaterial : this.defaultPathMaterial;

                    this.path_6_3_to_Arena.GetComponent<AnimateMoveShader>().enabled = isComplete;
                    this.path_6_3_to_Arena.GetComponent<MeshRenderer>().material = isComplete ? this.unlockArenaPathMatetial : this.defaultPathMaterial;
                    break;
                // Any other name, including an empty, unknown or null one, leaves every path
                // untouched.
                default:
                    break;
            }
        }
    }
}
