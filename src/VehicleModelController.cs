/*
 * Controls a vehicle model's look: the material each part wears, which upgrade parts show, the
 * contrail prefabs hung on FX hardpoints, and the camera targets it offers. Awake caches
 * hardpoints, model components and camera targets from the children, and later methods work only
 * on those lists. The context methods prepare it for the hangar, a race or the league map. Skin
 * and upgrades come either from the player profile or from a RacerConfig. Update spins the props.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleModelController : MonoBehaviour
{
	public Collider vehicleCollider;
	public Vehicle vehicle;
	public Transform[] props;
	public float propSpeed = 1;
	public float raceScale = 1;
	public bool propRotateX;
	public bool propRotateY;
	public bool propRotateZ;
	Vehicle.Skin currentSkin;
	List<FXHardpoint> hardpoints;
	public List<VehicleContrailController> contrailControllers;
	float velocityNormal;

	List<VehicleModelComponent> components = new List<VehicleModelComponent>();
	
	public void SetVelocityNormal(float value) {
		velocityNormal=value;
	}
	
	void Awake() {
		// GetComponentsInChildren without includeInactive skips inactive children, so parts
		// inactive at Awake are not cached.
		hardpoints=new List<FXHardpoint>(gameObject.GetComponentsInChildren<FXHardpoint>());
		
		components = new List<VehicleModelComponent>(gameObject.GetComponentsInChildren<VehicleModelComponent>());

		// cameraTargetsRoot must be assigned before Awake runs, since it is read here.
		cameraTargets = new List<CameraTarget>(cameraTargetsRoot.GetComponentsInChildren<CameraTarget>());
	}

	List<CameraTarget> cameraTargets;
	public Transform speedViewPoint;
	public Transform handlingViewPoint;
	public Transform accelerationViewPoint;
	public Transform specialViewPoint;
	public GameObject cameraTargetsRoot;
	
	public CameraTarget GetCameraTargetRandom() {
		return cameraTargets.GetRandom();
	}
	/// <summary>
	/// Collects every target with the given mode and picks one of them at random. When there are
	/// none, it logs an error before the pick.
	/// </summary>
	public CameraTarget GetCameraTarget(CameraTarget.Mode mode) {
		List<CameraTarget> targets=new List<CameraTarget>();
		foreach(CameraTarget ct in cameraTargets) {
			if (ct.mode==mode) {
				targets.Add(ct);
			}
		}
		if (targets.Count==0) {
			Debug.LogError("No "+mode+" camera target found for "+name);
		}
		return targets.GetRandom();
		
	}
	public void SetSkin(string skinId) {
		Vehicle.Skin skin = vehicle.GetSkin(skinId);
		if(skin == null){
			Debug.LogError("Skin not found for "+vehicle.id+"."+skinId);
		}else{
			SetSkin(skin, true);
		}
	}
	public void SetSkin(int index) {
		Vehicle.Skin skin = vehicle.GetSkin(index);
		if(skin == null){
			Debug.LogError("Skin index out of range");
		}else{
			// GetSkin(index) only validates the index; the skin itself is read straight from
			// vehicle.skins.
			SetSkin(vehicle.skins[index], true);
		}
	}
	
	/// <summary>
	/// A preview skin replaces the profile's skin, and a preview stat shows its upgrade parts even
	/// when locked. For example, Refresh(null, StatType.Handling) shows the handling upgrade on a
	/// vehicle that hasn't unlocked it.
	/// </summary>
	public void Refresh(Vehicle.Skin previewSkin=null, StatType? previewUpgrade=null) {
		Vehicle.Skin skin = previewSkin ?? ProfileManager.GetCurrentSkin(vehicle);
		SetSkin(skin, true);
		LoadUpgrades(previewUpgrade);
	}

	public void Refresh(RacerConfig config) {
		Vehicle.Skin skin = config.vehicle.GetSkin(config.skinId);
		if(skin == null){
			// An unknown skin id falls back to the default skin, and highlighting is off, so race
			// models never show the locked-upgrade material.
			skin = config.vehicle.defaultSkin;
		}
		SetSkin(skin, false);
		LoadUpgrades(config);
	}
	
	void RandomizeCosmetics() {
		if(vehicle.skins.Count > 0){
			// The integer Range excludes its maximum, so the index stays within the skins list.
			SetSkin( Random.Range(0, vehicle.skins.Count));
		}
	}

	void SetContrail(Contrail contrail) {
		if (contrailControllers != null) {
			foreach (VehicleContrailController cont in contrailControllers) {
				// Contrails from the previous skin are destroyed first; a null contrail leaves the
				// model with none.
				Destroy(cont.gameObject);
			}
			contrailControllers.Clear();
		}
		if (contrail==null) {
			return;
		}
		
		contrailControllers=new List<VehicleContrailController>();
		
		// Each hardpoint takes the first prefab whose id matches its own; hardpoints with no match
		// get no contrail.
		foreach (FXHardpoint hp in hardpoints) {
			GameObject prefab=null;
			foreach (FXPrefab fx in contrail.prefabs) {
				if (fx.id==hp.id) {
					prefab = fx.prefab;
					break;
				}	
			}
			
			if (prefab!=null) {
				GameObject contrailObject=(GameObject)GameObject.Instantiate(prefab);
				
				VehicleContrailController con= contrailObject.GetComponent<VehicleContrailController>();
				// The prefab's root must carry VehicleContrailController. Parenting it and then
				// resetting the local transform snaps it onto the hardpoint at the hardpoint's
				// scale.
				con.transform.parent=hp.transform;
				con.transform.localScale=Vector3.one;
				con.transform.localRotation=Quaternion.identity;
				con.transform.localPosition=Vector3.zero;
				
				contrailControllers.Add(con);
			}
		}
	}
	
	void SetSkin(Vehicle.Skin skin, bool allowHighlight) {
		currentSkin=skin;
		foreach(VehicleModelComponent component in components) {
			MeshRenderer renderer = component.GetComponent<MeshRenderer>();
			if (renderer!=null) {
				for (int i=0; i<component.renderer.sharedMaterials.Length; i++) {
					if (component.isUpgrade) {
						// Upgrade parts get the highlight material only when highlighting is
						// allowed, the upgrade is locked and the part is flagged; otherwise they
						// use the skin's special material. Non-upgrade parts use the standard
						// material.
						if (allowHighlight && !ProfileManager.isUpgradeUnlocked(vehicle, component.stat) && component.highlight) {
							renderer.sharedMaterial=ServiceManager.Settings.upgradeHighlight;
						} else {
							renderer.sharedMaterial=skin.materialSpecial;
						}
					} else {
						renderer.sharedMaterial=skin.materialStandard;
					}
				}
			}
		}
		SetContrail(skin.contrail);
	}
	
	
	public void SetHangerContext() {
		// In the hangar the model goes to the "Title UI" layer, the hangar controller turns on and
		// the collider is disabled.
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Title UI"));
		GetComponent<VehicleHangerController>().enabled=true;
		
		GetComponent<VehicleModelController>().Refresh();
		LoadUpgrades();
		
		if(vehicleCollider != null){
			vehicleCollider.enabled = false;
		}
		
		EnableContrails(true);
	}
	/// <summary>
	/// Puts the model at the parent's origin with unit scale and identity rotation, then applies
	/// the config, which is returned unchanged.
	/// </summary>
	public RacerConfig SetRaceContext(Transform parent, RacerConfig config) {
		GetComponent<VehicleHangerController>().enabled=false;
		if(vehicleCollider != null){
			vehicleCollider.enabled = true;
		}
		transform.parent=parent;
		
		transform.localPosition=Vector3.zero;
		transform.localScale=Vector3.one;
		transform.localRotation=Quaternion.identity;
		
		Refresh(config);
		EnableContrails(true);
		
		return config;
	}
	
	
	public void SetLeagueMapContext() {
		GetComponent<VehicleHangerController>().enabled=false;
		GetComponent<VehicleModelController>().Refresh();
	}
	public void EnableContrails(bool value) {
		foreach (FXHardpoint hp in hardpoints) {
			// Only Contrail hardpoints are toggled, and the contrail instances parented under them
			// follow.
			if(hp.id == FXHardpoint.ID.Contrail) {
				hp.gameObject.SetActive(value);
			}
		}
	}
	/// <summary>
	/// Returns the T components on all hardpoints with this id, skipping hardpoints that lack T;
	/// the list is empty when there are none.
	/// </summary>
	public IEnumerable<T> GetHardpoints<T>(FXHardpoint.ID id) where T:Component {
		List<T> result=new List<T>();
		foreach (FXHardpoint hp in hardpoints) {
			if (hp.id==id) {
				T comp=hp.GetComponent<T>();
				if (comp!=null) {
					result.Add(comp);
				}
				
			}
		}
		return result;
	}
	/// <summary>
	/// Returns the first match in cached order, or null.
	/// </summary>
	public T GetHardpoint<T>(FXHardpoint.ID id) where T:Component {
		foreach (FXHardpoint hp in hardpoints) {
			if (hp.id==id) {
				T comp=hp.GetComponent<T>();
				if (comp!=null) {
					return comp;
				}
				
			}
		}
		return null;
	}
	
	void Update() {
		foreach (Transform prop in props) {
			Vector3 angles = prop.localEulerAngles;
			// Each flagged axis advances by propSpeed·deltaTime, wrapped below 360. For example, a
			// speed of 360 at 0.02 s per frame adds 7.2° each frame.
			if(propRotateX) angles.x = (angles.x + propSpeed*Time.deltaTime)%360f;
			if(propRotateY) angles.y = (angles.y + propSpeed*Time.deltaTime)%360f;
			if(propRotateZ) angles.z = (angles.z + propSpeed*Time.deltaTime)%360f;
			prop.localEulerAngles = angles;
		}
	}
	
	
	void UpdateComponent(StatType stat, bool isUpgraded) {
		foreach (VehicleModelComponent component in components) {
			if (component.stat==stat) {
                // An upgrade part shows only when upgraded and a base part only when not, so the
                // two swap; alwaysVisible parts stay on.
                component.gameObject.SetActive(component.alwaysVisible || isUpgraded == component.isUpgrade);
			}
		}
	}
	
	bool isUpgradeDisplayed(StatType stat, StatType? previewUpgrade=null) {
		if (previewUpgrade.HasValue && previewUpgrade.Value==stat) {
			return true;
		}
		return ProfileManager.isUpgradeUnlocked(vehicle, stat);
	}
	
	void LoadUpgrades(StatType? previewUpgrade=null) {
		UpdateComponent(StatType.Speed, isUpgradeDisplayed(StatType.Speed, previewUpgrade));
		UpdateComponent(StatType.Handling, isUpgradeDisplayed(StatType.Handling, previewUpgrade));
		UpdateComponent(StatType.Acceleration, isUpgradeDisplayed(StatType.Acceleration, previewUpgrade));
		UpdateComponent(StatType.Special, isUpgradeDisplayed(StatType.Special, previewUpgrade));

	}
		
	void LoadUpgrades(RacerConfig config) {
		UpdateComponent(StatType.Speed, config.hasSpeedUpgrade);
		UpdateComponent(StatType.Handling, config.hasHandlingUpgrade);
		UpdateComponent(StatType.Acceleration, config.hasAccelerationUpgrade);
		// The Special stat is driven by the config's boost flag.
		UpdateComponent(StatType.Special, config.hasBoostlUpgrade);
	}
	
	
}
