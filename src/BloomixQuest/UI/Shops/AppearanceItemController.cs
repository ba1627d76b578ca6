/*
 * Binds one shop appearance item view to a suit, transform or bike model and keeps that view up to
 * date. The controller observes both its current item and the shared MissionSetting, and redraws
 * the view when either one notifies. ApplyModel moves the item subscription from the old model to
 * the new one, and OnReleaseResource drops both subscriptions.
 */
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Shops;
using CytaVan.Domain;
using CytaVan.Domain.Observer;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Scene;

namespace BloomixQuest.UI.Shops
{
	public class AppearanceItemController : UIController<AppearanceItemView>, IObserver
	{
		/// <summary>
		/// The last model applied, of any type; only SuitItem, TransformItem and BikeItem models
		/// are observed.
		/// </summary>
		object _model;
		
		protected override void _OnEnable ()
		{
			base._OnEnable ();
			
			MonoSingleton<AppController>.Instance.Model.MissionSetting.AddObserver( this );
		}

		/// <summary>
		/// A MissionSetting change redraws with the stored model. An item change redraws with the
		/// item that notified, which is _model for as long as it is the only item subscribed.
		/// </summary>
		public void OnObjectChanged( object observable )
		{
			if(observable is BloomixQuest.Domain.App.Settings.MissionSetting)
			{
				View.ApplyModel(_model);
			}
			else if(observable is SuitItem || observable is TransformItem || observable is BikeItem)
			{
				View.ApplyModel(observable);
			}
		}
		
		public void ApplyModel( object model )
		{
			// The previous item is unsubscribed first, so replacing the model does not leave this
			// controller observing an old item.
			if(_model != null && _model is SuitItem)
			{
				(_model as SuitItem).RemoveObserver( this );
			}
			
			if(_model != null && _model is TransformItem)
			{
				(_model as TransformItem).RemoveObserver( this );
			}

			if(_model != null && _model is BikeItem)
			{
				(_model as BikeItem).RemoveObserver( this );
			}

			// Any object is stored and handed to the view, but only the three item types are
			// subscribed below.
			_model = model;
			
			if(_model is SuitItem)
			{
				(_model as SuitItem).AddObserver( this );
			}

			if(_model is TransformItem)
			{
				(_model as TransformItem).AddObserver( this );
			}

			if(_model is BikeItem)
			{
				(_model as BikeItem).AddObserver( this );
			}
	
			View.ApplyModel(_model);
		}

		protected override void OnReleaseResource ()
		{
			base.OnReleaseResource ();
			
			if(_model is SuitItem)
			{
				(_model as SuitItem).RemoveObserver(this);
				
			}
			
			if(_model is TransformItem)
			{
				(_model as TransformItem).RemoveObserver(this);
				
			}

			if(_model is BikeItem)
			{
				(_model as BikeItem).RemoveObserver(this);
				
			}

			// MissionSetting is reached through the AppController singleton, so it is only
			// unsubscribed while that singleton is alive.
			if(MonoSingleton<AppController>.IsAlive)
				MonoSingleton<AppController>.Instance.Model.MissionSetting.RemoveObserver(this);
		}
	}

}
