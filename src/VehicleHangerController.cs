using UnityEngine;

/// <summary>
/// Hangar side of a vehicle model: keeps the skin and upgrade being previewed, redraws the model
/// with them, and gives the camera view point of each stat. Enabled only in the hangar.
/// </summary>
[RequireComponent(typeof(VehicleModelController))]
public class VehicleHangerController : MonoBehaviour
{
	Vehicle.Skin previewSkin;
	StatType? previewUpgrade;

	public void Refresh()
	{
		GetComponent<VehicleModelController>().Refresh(previewSkin, previewUpgrade);
	}

	public void SetPreviewSkin(Vehicle.Skin skin)
	{
		previewSkin = skin;
	}

	public void SetPreviewUpgrade(StatType stat)
	{
		previewUpgrade = stat;
	}

	public void ClearUpgradePreview()
	{
		previewUpgrade = null;
	}

	public void ClearAllPreview()
	{
		previewSkin = null;
		previewUpgrade = null;
	}

	public Transform getViewLocation(StatType stat)
	{
		VehicleModelController model = GetComponent<VehicleModelController>();
		switch (stat)
		{
			case StatType.Acceleration:
				return model.accelerationViewPoint;
			case StatType.Speed:
				return model.speedViewPoint;
			case StatType.Handling:
				return model.handlingViewPoint;
			default:
				return model.specialViewPoint;
		}
	}
}
