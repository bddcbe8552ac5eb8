/*
 * Shows one weapon in the favourites list. A short tap selects the weapon, and holding the button
 * for BUTTON_HOLD_DELAY seconds toggles its favourite state instead. A press sets buttonHeld,
 * Update adds frame time to buttonTimer until the delay is reached, and a release or tap resets
 * both. Input arrives by two routes: the UIButton input delegate (ButtonCallback) and the tk2d
 * handlers ButtonPressed/ButtonReleased. Initialize must set the weapon before the highlight and
 * favourite marker can reflect WeaponController state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


/* WEAPON ICON */
public class FavouriteListItemScript : MonoBehaviour 
{
	/// <summary>
	/// Seconds a press must last to count as a hold. A release before this selects the weapon, and
	/// a hold this long toggles the favourite instead.
	/// </summary>
	private const float BUTTON_HOLD_DELAY = 0.5f;
	
    /// <summary>
    /// buttonTimer is not reset when the hold fires. The later release therefore still sees a value
    /// of at least 0.5 and skips selecting.
    /// </summary>
    private float buttonTimer = 0f;
    private bool buttonHeld = false;
	
    [SerializeField]
    public tk2dSprite weaponIcon;
	
	[SerializeField]
	public tk2dSprite favouriteSprite;
	
	[SerializeField]
	public tk2dSlicedSprite selectedSprite;
	
	[SerializeField]
    public UIListItemContainer container;
	
    [SerializeField]    
    public UIButton buttonComponent;
	
	private WeaponID weapon;
	


	/// <summary>
	/// Registered in Awake, so taps are handled even before Start has subscribed to weapon changes.
	/// </summary>
	void Awake ()	
    {
		buttonComponent.AddInputDelegate(ButtonCallback);
	}
	
    void Start ()
    {
		Singleton<GameController>.instance.WeaponChangedDelegate += WeaponChanged;
	}
	
	void OnDestroy ()
    {
		// Guards against the GameController singleton already being gone during teardown.
		if(Singleton<GameController>.instance != null)
        {
			Singleton<GameController>.instance.WeaponChangedDelegate -= WeaponChanged;
		}
	}
	
	void Update ()
    {
		if(buttonHeld)
        {
			buttonTimer += Time.deltaTime;
			// At about 60 fps, with a deltaTime near 0.0167, this is reached after about 30
			// frames.
			if(buttonTimer >= BUTTON_HOLD_DELAY)
            {
                ToggleFavourite();
				// Clearing buttonHeld stops the toggle from repeating on every later frame of the
				// same hold.
				buttonHeld = false;
			}
		}
	}
	
   /// <summary>
   /// Shows the highlight only when WeaponController's lastSelectedWeapon is this item's weapon.
   /// The newWeapon argument is not consulted.
   /// </summary>
   private void WeaponChanged(WeaponID newWeapon)
    {
		// If the weapon's null just return
		if(weapon == WeaponID.None)
        {
			return;
		}
		
		if(selectedSprite != null)
        {
			if(Singleton<WeaponController>.instance.lastSelectedWeapon == weapon)
            {
				selectedSprite.gameObject.SetActive(true);
			} 
			else
            {
				selectedSprite.gameObject.SetActive(false);
			}
		}
	}
	
	
	/// <summary>
	/// The icon sprite is looked up as "weaponIcon" plus the enum name, then highlight and
	/// favourite markers are refreshed.
	/// </summary>
	public void Initialize (WeaponID weapon)
    {
		this.weapon = weapon;
        if(weaponIcon != null)
        {
            Utils.ChangeSprite(weaponIcon, "weaponIcon" + weapon.ToString());
        }
		UpdateIcon();
	}
	
	public UIListItemContainer GetContainer ()
    {
		return container;
	}
	
	private void ButtonCallback (ref POINTER_INFO ptr) 
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
			buttonHeld = true;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			// A tap that ends after the hold already fired has a timer of at least 0.5, so it only
			// resets.
			if(buttonTimer < BUTTON_HOLD_DELAY)
            {
				SelectWeapon();
			}
			buttonHeld = false;
			buttonTimer = 0f;
        } 
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
			// A drag, such as scrolling the list, cancels the hold, so neither toggle nor select
			// happens.
			buttonHeld = false;
			buttonTimer = 0f;
		}
    }
	
    // Only add favourite once button is released
    public void ButtonPressed (tk2dUIItem source)
    {
        buttonHeld = true;
    }
	
    // Only add favourite once button is released
    public void ButtonReleased (tk2dUIItem source)
    {
        // A release at 0.3 s selects the weapon. By 0.6 s the toggle has already run in Update, so
        // nothing more happens.
        if(buttonTimer < BUTTON_HOLD_DELAY)
        {
            SelectWeapon();
        }
        buttonHeld = false;
        buttonTimer = 0f;
    }
	
	void ToggleFavourite ()
    {
		// If the weapon's null just return
		if(weapon.Equals(WeaponID.None))
        {
			return;
		}
		
		if(Singleton<WeaponController>.instance.IsFavouriteWeapon(weapon))
        {
            Singleton<WeaponController>.instance.RemoveFavouriteWeapon(weapon);
		} 
		else
        {
            Singleton<WeaponController>.instance.AddFavouriteWeapon(weapon);
		}
	}
	
	void SelectWeapon ()
    {
		// If the weapon's null, just return
		if(weapon.Equals(WeaponID.None))
        {
			return;
		}
		
		Singleton<WeaponController>.instance.SelectWeapon(weapon);
	}
	
    /// <summary>
    /// Syncs both the selected highlight and the favourite marker with WeaponController; a null
    /// sprite reference is skipped.
    /// </summary>
    public void UpdateIcon ()
    {
		// If the weapon's null just return
		if(weapon == WeaponID.None)
        {
			return;
		}
		
		if(selectedSprite != null) 
        {
			if(Singleton<WeaponController>.instance.lastSelectedWeapon == weapon)
            {
				selectedSprite.gameObject.SetActive(true);
			} 
			else
            {
				selectedSprite.gameObject.SetActive(false);
			}
		}
		
		if(favouriteSprite != null)
        {
			if(Singleton<WeaponController>.instance.IsFavouriteWeapon(weapon))
            {
				favouriteSprite.gameObject.SetActive(true);
			}
			else
            {
				favouriteSprite.gameObject.SetActive(false);
			}
		}
	}
}
