/*
 * A tab base whose virtual hooks default to no error, no level limit and no items.
 */
using UnityEngine;

public class NewUITabBase : NewUIBase
{
	public virtual string GetErrorMessage()
	{
		return null;
	}

	public virtual void InstanceItems()
	{
	}

	public virtual bool IsLevelLimited()
	{
		return false;
	}

	public override void Show()
	{
		base.Show();
	}

	public UIPanel uiPanel;
}
