/*
 * Unity component holding inspector-assigned references to an icon image and two text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTip : MonoBehaviour
{
	[SerializeField]
	private Image _icon;
	[SerializeField]
	private Text _name;
	[SerializeField]
	private Text _description;
}
