/*
 * Holds the store catalogue as serializable public lists, one per kind of item, each created empty
 * so it is never null before use. LoadDefaults appends the built-in catalogue entries. MergeData
 * then writes a fixed promo code onto the regal dress entry held in Dresses.
 */
using System;
using System.Collections.Generic;
using Draretec.Domain;

[Serializable]
public class StoreDataModel
{
	public List<CrystalPack> CrystalPacks = new List<CrystalPack>();

	public List<Chapter> Chapters = new List<Chapter>();

	public List<Bike> Bikes = new List<Bike>();

	public List<Costume> Costumes = new List<Costume>();

	public List<Dress> Dresses = new List<Dress>();

	public List<Transformation> Transformations = new List<Transformation>();

	public List<Magic> Magic = new List<Magic>();

	/// <summary>
	/// Appends without clearing, so calling it on a list that already holds entries adds
	/// duplicates.
	/// </summary>
	public void LoadDefaults()
	{
		// Each crystal pack gets an id, a title key, a teaser sprite name and two identical store
		// id strings.
		CrystalPacks.Add(new CrystalPack("Pack1", "crystal_pack_500", "teaser_buy-crystals-500", "com.cytavan.draretec.500crystals", "com.cytavan.draretec.500crystals"));
		CrystalPacks.Add(new CrystalPack("Pack1_5", "crystal_pack_1500", "teaser_buy-crystals-2500", "com.cytavan.draretec.1500crystals", "com.cytavan.draretec.1500crystals"));
		CrystalPacks.Add(new CrystalPack("Pack2", "crystal_pack_2500", "teaser_buy-crystals-2500", "com.cytavan.draretec.2500crystals", "com.cytavan.draretec.2500crystals"));
		CrystalPacks.Add(new CrystalPack("Pack3", "crystal_pack_4500", "teaser_buy-crystals-4500", "com.cytavan.draretec.4500crystals.android", "com.cytavan.draretec.4500crystals.android"));
		CrystalPacks.Add(new CrystalPack("Pack1_0", "crystal_pack_10000", "teaser_buy-crystals-30000", "com.cytavan.draretec.10000crystals", "com.cytavan.draretec.10000crystals"));
		CrystalPacks.Add(new CrystalPack("Pack4", "crystal_pack_30000", "teaser_buy-crystals-30000", "com.cytavan.draretec.30000crystals", "com.cytavan.draretec.30000crystals"));
		CrystalPacks.Add(new CrystalPack("Pack5", "crystal_pack_50000", "teaser_buy-crystals-50000", "com.cytavan.draretec.50000crystals", "com.cytavan.draretec.50000crystals"));
		CrystalPacks.Add(new CrystalPack("Pack6", "crystal_pack_100000", "teaser_buy-crystals-100000", "com.cytavan.draretec.100000crystals", "com.cytavan.draretec.100000crystals"));
		// Chapters are numbered 1 to 3, and each entry ends with false like the costumes, bikes
		// and transformations below.
		Chapters.Add(new Chapter("Ch_01", 1, "Ch_01", "teaser_buy-chapter-1", "com.cytavan.draretec.chapter1", "com.cytavan.draretec.chapter1", false));
		Chapters.Add(new Chapter("Ch_02", 2, "Ch_02", "teaser_buy-chapter-2", "com.cytavan.draretec.chapter2", "com.cytavan.draretec.chapter2", false));
		Chapters.Add(new Chapter("Ch_03", 3, "Ch_03", "teaser_buy-chapter-3", "com.cytavan.draretec.chapter3", "com.cytavan.draretec.chapter3", false));
		Costumes.Add(new Costume(Player.PSuit.ActionSuit, "action_suit_title", "action_suit_description", "teaser_goods-actionsuit", "com.cytavan.draretec.actionsuit", "com.cytavan.draretec.actionsuit", false));
		Costumes.Add(new Costume(Player.PSuit.MotoSuit, "biker_suit_title", "biker_suit_description", "teaser_goods-motosuit", "com.cytavan.draretec.bikersuit", "com.cytavan.draretec.bikersuit", false));
		// Unlike the other goods, the dress carries a number (5000) and a promo code placeholder
		// instead of store id strings.
		Dresses.Add(new Dress(Player.PSuit.Regal, "bloom_regaldress_title", "bloom_regaldress_description", "teaser_goods-regaldress", 5000, "<REGAL_DRESS_PROMO_CODE>", false));
		Transformations.Add(new Transformation(Player.PTransformation.Bloomix, "bloomix_title_text", "promo_code_screen_text", "teaser_goods-bloomix", "com.cytavan.draretec.transform", "com.cytavan.draretec.transform", "<BLOOMIX_PROMO_CODE>", false));
		Transformations.Add(new Transformation(Player.PTransformation.Mythix, "mythix_title_text", "promo_code_screen_text", "teaser_goods-mythix", "com.cytavan.draretec.mythix", "com.cytavan.draretec.mythix", "<MYTHIX_PROMO_CODE>", false));
		Bikes.Add(new Bike(Player.PBike.WindRider, "windrider_title", "windrider_description", "teaser_goods-windrider", "com.cytavan.draretec.windrider", "com.cytavan.draretec.windrider", false));
		// Each of the five skills gets a six-entry cost array and six description keys. The cost
		// arrays are the same for all five and end with -1.
		Magic.Add(new Magic(SkillType.Flight, "ability_flight", "ability_flight_decription", "teaser_goods-bloomix", new int[6] { 500, 1000, 2000, 3000, 5000, -1 }, new string[6] { "ability_flight_lvl_0_description", "ability_flight_lvl_1_description", "ability_flight_lvl_3_description", "ability_flight_lvl_6_description", "ability_flight_lvl_8_description", "ability_flight_lvl_10_description" }));
		Magic.Add(new Magic(SkillType.Shield, "powerup_shield", "powerup_shield_decription", "teaser_powerup-shield", new int[6] { 500, 1000, 2000, 3000, 5000, -1 }, new string[6] { "powerup_shield_lvl_0_description", "powerup_shield_lvl_1_description", "powerup_shield_lvl_2_description", "powerup_shield_lvl_3_description", "powerup_shield_lvl_4_description", "powerup_shield_lvl_5_description" }));
		Magic.Add(new Magic(SkillType.Magnet, "powerup_magnet", "powerup_magnet_decription", "teaser_powerup-magnet", new int[6] { 500, 1000, 2000, 3000, 5000, -1 }, new string[6] { "powerup_magnet_lvl_0_description", "powerup_magnet_lvl_1_description", "powerup_magnet_lvl_2_description", "powerup_magnet_lvl_3_description", "powerup_magnet_lvl_4_description", "powerup_magnet_lvl_5_description" }));
		Magic.Add(new Magic(SkillType.TimeWarp, "powerup_timewarp", "powerup_timewarp_decription", "teaser_powerup-clock", new int[6] { 500, 1000, 2000, 3000, 5000, -1 }, new string[6] { "powerup_timewarp__lvl_0_description", "powerup_timewarp__lvl_1_description", "powerup_timewarp__lvl_2_description", "powerup_timewarp__lvl_3_description", "powerup_timewarp__lvl_4_description", "powerup_timewarp__lvl_5_description" }));
		Magic.Add(new Magic(SkillType.CrystalEnhancement, "powerup_crystalsx2", "powerup_crystalsx2_decription", "teaser_powerup-x2", new int[6] { 500, 1000, 2000, 3000, 5000, -1 }, new string[6] { "powerup_crystalsx2_lvl_0_description", "powerup_crystalsx2_lvl_1_description", "powerup_crystalsx2_lvl_2_description", "powerup_crystalsx2_lvl_3_description", "powerup_crystalsx2_lvl_4_description", "powerup_crystalsx2_lvl_5_description" }));
	}

	public void MergeData()
	{
		// With no dresses there is nothing to patch.
		if (Dresses.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < Dresses.Count; i++)
		{
			// Null entries are skipped. Only the first dress whose Name equals the regal dress
			// title key gets the code, and if none matches, nothing changes.
			if (Dresses[i] != null && Dresses[i].Name == "bloom_regaldress_title")
			{
				Dresses[i].PromoCode = "<REGAL_DRESS_PROMO_CODE>";
				break;
			}
		}
	}
}
