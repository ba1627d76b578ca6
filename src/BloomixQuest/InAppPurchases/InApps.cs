/*
 * Defines the catalogue of store products the game sells and what each one grants once bought.
 * Each entry pairs a product ID with its type, category, store and a callback that either marks a
 * shop item as bought, unlocks a chapter or adds crystals to the wallet. The per-group lists are
 * merged lazily into ALL_INAPPS, which purchase handling uses to map a product ID back to its
 * entry and run that callback. Callbacks reach the game model through the AppController singleton
 * only when they run, so the model need not exist while these lists are built.
 */
using System.Collections.Generic;
using CytaVan.InAppPurchases;
using CytaVan.Core;
using BloomixQuest.Configuration;
using BloomixQuest.App;

namespace BloomixQuest.InAppPurchases
{
    public static class InApps
    {
        /// <summary>
        /// These subscription IDs are not placed in any list below, so ALL_INAPPS and every lookup
        /// through it never include them.
        /// </summary>
        public const string SUBSCRIPTION_WEEK = "com.cytavan.draretec.sub1week";
        public const string SUBSCRIPTION_MONTH = "com.cytavan.draretec.sub2_1month";
        public const string SUBSCRIPTION_THREE_MONTH = "com.cytavan.draretec.sub3_3month";
        public const string SUBSCRIPTION_SLAG_WEEK = "com.cytavan.draretec.darkfurnus_sub";
        public const string SUBSCRIPTION_MULTIPLIER2X = "com.cytavan.draretec.2x_multiplier";

        /// <summary>
        /// Store passed to almost every entry below; it returns GoogleMarket unconditionally, so
        /// those entries are tagged for that store whatever the platform.
        /// </summary>
        public static InAppMarket market
        {
            get
            {
                return InAppMarket.GoogleMarket;
            }
        }

        /// <summary>
        /// Non-consumable outfits for the Bloom character; each callback sets IsBought on the
        /// matching shop suit, so running it again leaves the same state.
        /// </summary>
        public static readonly List<InAppPurchase> BLOOM_SUITS_INAPPS = new List<InAppPurchase>
        { 
            new InAppPurchase("com.cytavan.draretec.actionsuit", InAppType.NonConsumable, InAppPurchase.InAppCategory.Suits, market, ANaction1 =>  { MonoSingleton<AppController>.Instance.Model.ShopModel.GetSuitItemByType(SuitType.ActionSuit, CharacterType.Bloom).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Suits },
            new InAppPurchase("com.cytavan.draretec.bikersuit", InAppType.NonConsumable, InAppPurchase.InAppCategory.Suits,              market, ANaction1 =>  { MonoSingleton<AppController>.Instance.Model.ShopModel.GetSuitItemByType(SuitType.MotoSuit, CharacterType.Bloom).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Suits }

        };

        /// <summary>
        /// Transform unlocks for Bloom, applied by setting IsBought on the shop item found by
        /// transform and character type.
        /// </summary>
        public static readonly List<InAppPurchase> BLOOM_TRANSFORMS_INAPPS = new List<InAppPurchase>
        {
            new InAppPurchase("com.cytavan.draretec.mythix"   , InAppType.NonConsumable, InAppPurchase.InAppCategory.Transforms,      market, ANaction1 => { MonoSingleton<AppController>.Instance.Model.ShopModel.GetTransformItemByType(TransformType.Mythix, CharacterType.Bloom).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Transforms },
            new InAppPurchase("com.cytavan.draretec.transform", InAppType.NonConsumable, InAppPurchase.InAppCategory.Transforms,      market, ANaction1 => { MonoSingleton<AppController>.Instance.Model.ShopModel.GetTransformItemByType(TransformType.Bloomix, CharacterType.Bloom).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Transforms }
        };

        /// <summary>
        /// Only one bike is sold per character; its callback marks the WindRider item for Bloom as
        /// bought.
        /// </summary>
        public static readonly List<InAppPurchase> BLOOM_BIKES_INAPPS = new List<InAppPurchase>
        {
            new InAppPurchase("com.cytavan.draretec.windrider", InAppType.NonConsumable, InAppPurchase.InAppCategory.Bikes,      market, ANaction1 => { MonoSingleton<AppController>.Instance.Model.ShopModel.GetBikeItemByType(BikeType.WindRider, CharacterType.Bloom).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Bikes },
        };

        // flora
        public static readonly List<InAppPurchase> FLORA_SUITS_INAPPS = new List<InAppPurchase>
        { 
            new InAppPurchase("com.cytavan.draretec.actionsuitflora", InAppType.NonConsumable, InAppPurchase.InAppCategory.Suits, market, ANaction1 =>  { MonoSingleton<AppController>.Instance.Model.ShopModel.GetSuitItemByType(SuitType.ActionSuit, CharacterType.Flora).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Suits },
            new InAppPurchase("com.cytavan.draretec.bikersuitflora",  InAppType.NonConsumable, InAppPurchase.InAppCategory.Suits, market,              ANaction1 =>  { MonoSingleton<AppController>.Instance.Model.ShopModel.GetSuitItemByType(SuitType.MotoSuit, CharacterType.Flora).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Suits }
        };

        /// <summary>
        /// Same two transforms as the Bloom list, with their own product IDs, but looked up with
        /// CharacterType.Flora.
        /// </summary>
        public static readonly List<InAppPurchase> FLORA_TRANSFORMS_INAPPS = new List<InAppPurchase>
        {
            new InAppPurchase("com.cytavan.draretec.mythixflora"    , InAppType.NonConsumable, InAppPurchase.InAppCategory.Transforms,      market, ANaction1 => { MonoSingleton<AppController>.Instance.Model.ShopModel.GetTransformItemByType(TransformType.Mythix, CharacterType.Flora).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Transforms },
            new InAppPurchase("com.cytavan.draretec.transformflora" , InAppType.NonConsumable, InAppPurchase.InAppCategory.Transforms,      market, ANaction1 => { MonoSingleton<AppController>.Instance.Model.ShopModel.GetTransformItemByType(TransformType.Bloomix, CharacterType.Flora).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Transforms }
        };

        /// <summary>
        /// Flora's counterpart to the Bloom bike entry, with a separate product ID.
        /// </summary>
        public static readonly List<InAppPurchase> FLORA_BIKES_INAPPS = new List<InAppPurchase>
        {
            new InAppPurchase("com.cytavan.draretec.windriderflora", InAppType.NonConsumable, InAppPurchase.InAppCategory.Bikes,      market, ANaction1 => { MonoSingleton<AppController>.Instance.Model.ShopModel.GetBikeItemByType(BikeType.WindRider, CharacterType.Flora).IsBought = true; } ) { Category = InAppPurchase.InAppCategory.Bikes },
        };

        /// <summary>
        /// Consumable crystal packs, which the store lets the player buy repeatedly; every purchase
        /// runs the callback again and adds the amount to Wallet.Gold. GoldValue repeats the amount
        /// the callback adds, so text built from GoldValue matches what is granted.
        /// </summary>
        public static readonly List<InAppPurchase> CRYSTALS_INAPPS = new List<InAppPurchase>
        {
            new InAppPurchase( "com.cytavan.draretec.500crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals,                 market, ANaction1 => {
		        // Adds to the current balance rather than setting it, e.g. a balance of 200
		        // becomes 700 after this pack.
		        MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 500;
            }) { GoldValue = 500, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.1500crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals,                 market, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 1500;
            } ){ GoldValue = 1500, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.2500crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals,                 market, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 2500;
            } ) { GoldValue = 2500, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.4500crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals, InAppMarket.AppStore, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 4500;
            } ) { GoldValue = 4500, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.4500crystals.android", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals, InAppMarket.GoogleMarket, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 4500;
            } ) { GoldValue = 4500, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.10000crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals,                 market, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 10000;
            } ) { GoldValue = 10000, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.30000crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals,                 market, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 30000;
            } ) { GoldValue = 30000, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.50000crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals,                 market, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 50000;
            } ) { GoldValue = 50000, Category = InAppPurchase.InAppCategory.Crystals },

            new InAppPurchase( "com.cytavan.draretec.100000crystals", InAppType.Consumable, InAppPurchase.InAppCategory.Crystals,                 market, ANaction1 => {
                MonoSingleton<AppController>.Instance.Model.Wallet.Gold += 100000;
            } ) { GoldValue = 100000, Category = InAppPurchase.InAppCategory.Crystals }
        };

        /// <summary>
        /// Chapter unlocks are non-consumable; each callback passes its chapter number, 1 to 4, to
        /// ShopModel.UnlockChapter.
        /// </summary>
        public static readonly List<InAppPurchase> CHAPTERS_INAPPS = new List<InAppPurchase>
        {
            new InAppPurchase("com.cytavan.draretec.chapter1", InAppType.NonConsumable, InAppPurchase.InAppCategory.Chapters, market, ANaction => {
                MonoSingleton<AppController>.Instance.Model.ShopModel.UnlockChapter(1);
            }) { Category = InAppPurchase.InAppCategory.Chapters },
            new InAppPurchase("com.cytavan.draretec.chapter2", InAppType.NonConsumable, InAppPurchase.InAppCategory.Chapters, market, ANaction => {
                MonoSingleton<AppController>.Instance.Model.ShopModel.UnlockChapter(2);
            }) { Category = InAppPurchase.InAppCategory.Chapters },
            new InAppPurchase("com.cytavan.draretec.chapter3", InAppType.NonConsumable, InAppPurchase.InAppCategory.Chapters, market, ANaction => {
                MonoSingleton<AppController>.Instance.Model.ShopModel.UnlockChapter(3);
            }) { Category = InAppPurchase.InAppCategory.Chapters },
            new InAppPurchase("com.cytavan.draretec.chapter4", InAppType.NonConsumable, InAppPurchase.InAppCategory.Chapters, market, ANaction => {
                MonoSingleton<AppController>.Instance.Model.ShopModel.UnlockChapter(4);
            }) { Category = InAppPurchase.InAppCategory.Chapters }
        };

        /// <summary>
        /// Backing store for ALL_INAPPS; it starts empty and is filled on first access.
        /// </summary>
        private static List<InAppPurchase> _allInAPPS = new List<InAppPurchase>();
        /// <summary>
        /// Returns the shared list itself, not a copy, so anything a caller adds or removes changes
        /// later lookups too.
        /// </summary>
        public static List<InAppPurchase> ALL_INAPPS
        {
            get
            {
                // Uses emptiness as the "not built yet" flag; since every group list has entries,
                // it fills once and later calls skip this block.
                if (_allInAPPS.Count == 0)
                {
                    // Order of AddRange sets lookup order: Bloom items, Flora items, crystals,
                    // then chapters, 23 entries in total.
                    _allInAPPS.AddRange(BLOOM_SUITS_INAPPS);
                    _allInAPPS.AddRange(BLOOM_TRANSFORMS_INAPPS);
                    _allInAPPS.AddRange(BLOOM_BIKES_INAPPS);

                    _allInAPPS.AddRange(FLORA_SUITS_INAPPS);
                    _allInAPPS.AddRange(FLORA_TRANSFORMS_INAPPS);
                    _allInAPPS.AddRange(FLORA_BIKES_INAPPS);

                    _allInAPPS.AddRange(CRYSTALS_INAPPS);
                    _allInAPPS.AddRange(CHAPTERS_INAPPS);
                }
                return _allInAPPS;
            }
        }
    }
}
