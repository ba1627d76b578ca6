using UnityEngine;

/// <summary>
/// On creation, hides the interior and the player preview, unless the view has already been shown
/// once.
/// </summary>
public class MenuInterriorGUIController : CytaVan.UI.UIController<MenuInterriorGUIView>
{
		protected override void OnCreate()
		{
				base.OnCreate();
				if(!View.IsInited)
				{
						View.ShowInterrior(false);//Cube interrior
				}
		}
}
