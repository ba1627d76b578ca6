/*
 * A plain data holder for the player's chosen character, suit, bike and transformation, the lists
 * of unlocked options, and one PlayerRig for each body part and the bike. Each enum begins with
 * None = -1, so the first real option is 0.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Draretec.Domain;

public class Player
{
	public enum PCharacter
	{
		None = -1,
		Bloom,
		Stella,
		Musa,
		Tecna,
		Roxy,
		Flora,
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
	
	public PCharacter SelectedCharacter;
	public PSuit SelectedSuit;
	public PBike SelectedBike;
	public PTransformation SelectedTransformation;
	
	public List<PCharacter> AvailableCharacters = new List<PCharacter>();
	public List<PSuit> AvailableSuits = new List<PSuit>();
	public List<PBike> AvailableBikes = new List<PBike>(); 
	public List<PTransformation> AvailableTransformations = new List<PTransformation>();
	
	public PlayerRig Hair = new PlayerRig();
	public PlayerRig Head = new PlayerRig();
	public PlayerRig Body = new PlayerRig();
	public PlayerRig Legs = new PlayerRig();
	public PlayerRig Wings = new PlayerRig();
	public PlayerRig Bike = new PlayerRig();

	/// <summary>
	/// Selected fields are not set here and default to 0 (Bloom, MainDress, Scooter, Serenix), not
	/// None; only one suit and one transformation start unlocked.
	/// </summary>
	public Player()
	{
		AvailableSuits.Add(PSuit.MainDress);
		AvailableTransformations.Add(PTransformation.Serenix);
	}
}
