/*
 * Builds a fixed catalogue of showroom entries in its constructor and tracks which entry is
 * selected. Four suits are added first, then three transformations, and callers get the list in
 * that order. The constructor overload used decides each entry's purchase data. A string product
 * id means a store purchase, an int sets a crystal price, and an empty id leaves nothing to buy.
 */
using System.Collections.Generic;

using Draretec.Domain;

using UnityEngine;


using static Player;

public class ShowroomModel
{
    private List<ShowroomObject> _showroomObjects;

    /// <summary>
    /// Null until a caller sets SelectedObject.
    /// </summary>
    private ShowroomObject _selected;

    public ShowroomModel()
    {
        _showroomObjects = new List<ShowroomObject>();

        #region Suits
       
        // The empty product id makes ShowroomView hide the store buy button for this entry.
        _showroomObjects.Add(new ShowroomObject("bloom_maindress_title", 
            "bloom_maindress_description", 
            "teaser_goods-maindress",
			string.Empty,
            PSuit.MainDress, 
            string.Empty));

        _showroomObjects.Add(new ShowroomObject("action_suit_title", 
            "action_suit_description", 
            "teaser_goods-actionsuit",
			"suit_notbought_text",
            PSuit.ActionSuit, 
            "com.cytavan.draretec.actionsuit"));

        _showroomObjects.Add(new ShowroomObject("biker_suit_title", 
            "biker_suit_description",
            "teaser_goods-motosuit", 
			"suit_notbought_text",
            PSuit.MotoSuit, 
            "com.cytavan.draretec.bikersuit"));

        // Regal is the only crystal-priced entry. The 5000 becomes CrystalPrice, and ShowroomView
        // gives Regal its own buy branch.
        _showroomObjects.Add(new ShowroomObject("bloom_regaldress_title", 
            "bloom_regaldress_description", 
            "teaser_goods-regaldress", 
			"dress_notbought_text",
            PSuit.Regal, 
            5000));
        
        #endregion // suits

        #region Transformations
        
        // This overload's last argument is Name, not a product id. The strings passed here,
        // including the ones that look like ids below, go into Name, and ProductId stays null.
        _showroomObjects.Add(new ShowroomObject("bloom_sirenix_title", 
            "bloom_sirenix_description", 
			"teaser_goods-serenix", 
			string.Empty,
            PTransformation.Serenix, 
            string.Empty));

        _showroomObjects.Add(new ShowroomObject("bloomix_text", 
            "bloomix_title_text", 
            "teaser_goods-bloomix",
			"transformation_notbought_text", 
            PTransformation.Bloomix, 
            "com.cytavan.draretec.transform"));

        _showroomObjects.Add(new ShowroomObject("mythix_text", 
            "mythix_title_text", 
            "teaser_goods-mythix", 
			"transformation_notbought_text", 
            PTransformation.Mythix, 
            "com.cytavan.draretec.mythix"));

        #endregion // transformations
    }

    public List<ShowroomObject> ShowroomObjects
    {
        get { return _showroomObjects; }
    }

    public ShowroomObject SelectedObject
    {
        get { return _selected; }
        set
        {
            _selected = value;
        }
    }
}
