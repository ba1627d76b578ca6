/*
 * A showroom tile that grows to full scale when tapped and tells the controller it was selected.
 * When the controller raises OnUIUpdated with another object selected, the tile shrinks back to
 * 0.8 scale. Init subscribes to that event and OnDisable unsubscribes, so Init must have run
 * before the tile is disabled.
 */
using Holoville.HOTween;
using UnityEngine;

public class ShowroomItem : MonoBehaviour
{
    [SerializeField]
    private UISprite _sprite;

	[SerializeField]
	private EaseType _selectionType;

	[SerializeField, Range(0, 1)]
	private float _selectionTime;

	private Draretec.Domain.ShowroomObject _selectedObject;

	private ShowroomController _controller;

	public Draretec.Domain.ShowroomObject Object
	{
		get
		{
			return _selectedObject;
		}
	}

    private void OnDisable()
    {
        _controller.OnUIUpdated -= OnUIUpdatedEvent;
    }
    
    public void Init( Draretec.Domain.ShowroomObject obj, ShowroomController controller)
    {
        _sprite.spriteName = obj.SpriteName;
		_selectedObject = obj;
        _controller = controller;
        _controller.OnUIUpdated += OnUIUpdatedEvent;
	}

    private void OnUIUpdatedEvent()
    {
        // The object casts force a reference comparison, so only the exact selected instance keeps
        // its full scale.
        if ((object)_controller.Model.SelectedObject != (object)Object)
        {
            OnDeselect();
        }

    }

	public void OnSelect()
	{
		var tweenParam = new TweenParms();
		tweenParam.Prop("localScale", Vector3.one);
		tweenParam.Ease(_selectionType);
		// Each tween lasts _selectionTime seconds, limited to 0–1 in the inspector, with the
		// configured easing.
		HOTween.To(gameObject.transform, _selectionTime, tweenParam);

		_controller.OnItemSelect(this);
    }

	public void OnDeselect()
	{
		var tweenParam = new TweenParms();
		tweenParam.Prop("localScale", Vector3.one * 0.8f);
		tweenParam.Ease(_selectionType);
		HOTween.To(gameObject.transform, _selectionTime, tweenParam);
	}
}
