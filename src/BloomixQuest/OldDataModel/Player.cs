/*
 * Holds a player's choices and unlocks as enum values: the selected character, suit, bike and
 * transformation, lists of the owned ones, and six PlayerRig slots.
 */
using System.Collections.Generic;
using Draretec.Domain;
using UnityEngine;

namespace BloomixQuest.OldDataModel
{
    public class Player
    {
        #region Statistic

        #region Enums
        /// <summary>
        /// Each enum reserves -1 for None, so the real options are numbered from 0.
        /// </summary>
        public enum PCharacter
        {
            None = -1,
            Bloom,
            Stella,
            Musa,
            Tecna,
            Roxy,
        }

        public enum PSuit
        {
            None = -1,
            MainDress,
            ActionSuit,
            MotoSuit,
            Regal,
        }

        public enum PBike
        {
            None = -1,
            Scooter,
            WindRider,
        }

        public enum PTransformation
        {
            None = -1,
            Serenix,
            Bloomix,
            Mythix,
        }
        #endregion

        #region Fields
        /// <summary>
        /// These fields are not set to None; C# zero-initializes them to Bloom, MainDress, Scooter
        /// and Serenix.
        /// </summary>
        public PCharacter SelectedCharacter;
        public PSuit SelectedSuit;
        public PBike SelectedBike;
        public PTransformation SelectedTransformation;
        #endregion

        #region Data
        public List<PCharacter> AvailableCharacters = new List<PCharacter>();
        public List<PSuit> AvailableSuits = new List<PSuit>();
        public List<PBike> AvailableBikes = new List<PBike>();
        public List<PTransformation> AvailableTransformations = new List<PTransformation>();
        #endregion
        #endregion

        #region Ctors
        /// <summary>
        /// A new player owns the MainDress suit and the Serenix transformation, and the character
        /// and bike lists start empty.
        /// </summary>
        public Player()
        {
            AvailableSuits.Add(PSuit.MainDress);
            AvailableTransformations.Add(PTransformation.Serenix);
        }
        #endregion

        #region Rigs
        public PlayerRig Hair = new PlayerRig();
        public PlayerRig Head = new PlayerRig();
        public PlayerRig Body = new PlayerRig();
        public PlayerRig Legs = new PlayerRig();
        public PlayerRig Wings = new PlayerRig();
        public PlayerRig Bike = new PlayerRig();
        #endregion
    }
}
