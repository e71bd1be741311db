/*
 * A popup with no behaviour of its own; Start only calls the base.
 */
using UnityEngine;

public class InfoPopup : PopupManager
{
	public override void Start()
	{
		base.Start();
	}
}
