/*
 * Thin controller that forwards any model it is given to its crystals item view, which does all
 * the drawing.
 */
using UnityEngine;
using CytaVan.UI;

namespace BloomixQuest.UI.Shops
{
    public class CrystalsItemController : CytaVan.UI.UIController<CrystalsItemView>
    {

        public CrystalsItemController()
            : base()
        {
        }

        public void ApplyModel(object model)
        {
            View.ApplyModel(model);
        }
    }
}
