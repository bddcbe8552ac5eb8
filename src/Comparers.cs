using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Equals() and GetHashCode() us interface defines need to be implemented in the defined class type.
// Implementation is done below.
public class Comparers
{
    /// <summary>
    /// Hands out the shared GameObject comparer. Use it as the comparer for dictionaries and sets
    /// keyed by scene objects so that lookups go by engine identity.
    /// </summary>
    public static Comparers.GameObjectComparer_Impl GameObjectComparer
    {
        get
        {
            return Comparers.GameObjectComparer_Impl.Instance();
        }
    }

    /// <summary>
    /// Each property below returns the single shared comparer for one enumeration. Pass it to a
    /// Dictionary or HashSet so that keys compare by their enum value.
    /// </summary>
    public static EZDragDropEventComparer_Impl EZDragDropEventComparer
    {
        get
        {
            return EZDragDropEventComparer_Impl.Instance();
        }
    }

    public static ControlCopyFlagsComparer_Impl ControlCopyFlagsComparer
    {
        get
        {
            return ControlCopyFlagsComparer_Impl.Instance();
        }
    }

    public static BackgroundMessageOutTypesComparer_Impl BackgroundMessageOutTypesComparer
    {
        get
        {
            return BackgroundMessageOutTypesComparer_Impl.Instance();
        }
    }

    public static BackgroundMessageInTypesComparer_Impl BackgroundMessageInTypesComparer
    {
        get
        {
            return BackgroundMessageInTypesComparer_Impl.Instance();
        }
    }

    public static BirdGameStateComparer_Impl BirdGameStateComparer
    {
        get
        {
            return BirdGameStateComparer_Impl.Instance();
        }
    }

    public static BirdPrizeTypeComparer_Impl BirdPrizeTypeComparer
    {
        get
        {
            return BirdPrizeTypeComparer_Impl.Instance();
        }
    }

    public static BirdGameSlotAnimationComparer_Impl BirdGameSlotAnimationComparer
    {
        get
        {
            return BirdGameSlotAnimationComparer_Impl.Instance();
        }
    }

    public static BirdGameSlotStateComparer_Impl BirdGameSlotStateComparer
    {
        get
        {
            return BirdGameSlotStateComparer_Impl.Instance();
        }
    }

    public static BossActionStateIDComparer_Impl BossActionStateIDComparer
    {
        get
        {
            return BossActionStateIDComparer_Impl.Instance();
        }
    }

    public static BossAnimationsComparer_Impl BossAnimationsComparer
    {
        get
        {
            return BossAnimationsComparer_Impl.Instance();
        }
    }

    public static BannerAnimationsComparer_Impl BannerAnimationsComparer
    {
        get
        {
            return BannerAnimationsComparer_Impl.Instance();
        }
    }

    public static FinisherActionTypeComparer_Impl FinisherActionTypeComparer
    {
        get
        {
            return FinisherActionTypeComparer_Impl.Instance();
        }
    }

    public static FinisherSwipeDirectionComparer_Impl FinisherSwipeDirectionComparer
    {
        get
        {
            return FinisherSwipeDirectionComparer_Impl.Instance();
        }
    }

    public static FinisherInputAnimationsComparer_Impl FinisherInputAnimationsComparer
    {
        get
        {
            return FinisherInputAnimationsComparer_Impl.Instance();
        }
    }

    public static FinisherAnimationsComparer_Impl FinisherAnimationsComparer
    {
        get
        {
            return FinisherAnimationsComparer_Impl.Instance();
        }
    }

    public static DeviceTypeComparer_Impl DeviceTypeComparer
    {
        get
        {
            return DeviceTypeComparer_Impl.Instance();
        }
    }

    public static GameStateComparer_Impl GameStateComparer
    {
        get
        {
            return GameStateComparer_Impl.Instance();
        }
    }

    public static StageIDComparer_Impl StageIDComparer
    {
        get
        {
            return StageIDComparer_Impl.Instance();
        }
    }

    public static WallIDComparer_Impl WallIDComparer
    {
        get
        {
            return WallIDComparer_Impl.Instance();
        }
    }

    public static MapIDComparer_Impl MapIDComparer
    {
        get
        {
            return MapIDComparer_Impl.Instance();
        }
    }

    public static WeaponIDComparer_Impl WeaponIDComparer
    {
        get
        {
            return WeaponIDComparer_Impl.Instance();
        }
    }

    public static WeaponCategoryComparer_Impl WeaponCategoryComparer
    {
        get
        {
            return WeaponCategoryComparer_Impl.Instance();
        }
    }

    public static WeaponLevelComparer_Impl WeaponLevelComparer
    {
        get
        {
            return WeaponLevelComparer_Impl.Instance();
        }
    }

    public static WeaponPartIDComparer_Impl WeaponPartIDComparer
    {
        get
        {
            return WeaponPartIDComparer_Impl.Instance();
        }
    }

    public static BodyPartTypeComparer_Impl BodyPartTypeComparer
    {
        get
        {
            return BodyPartTypeComparer_Impl.Instance();
        }
    }

    public static BossExpressionComparer_Impl BossExpressionComparer
    {
        get
        {
            return BossExpressionComparer_Impl.Instance();
        }
    }

    public static BossSoundComparer_Impl BossSoundComparer
    {
        get
        {
            return BossSoundComparer_Impl.Instance();
        }
    }

    public static BossTextIDComparer_Impl BossTextIDComparer
    {
        get
        {
            return BossTextIDComparer_Impl.Instance();
        }
    }

    public static BossStateComparer_Impl BossStateComparer
    {
        get
        {
            return BossStateComparer_Impl.Instance();
        }
    }

    public static WoundIDComparer_Impl WoundIDComparer
    {
        get
        {
            return WoundIDComparer_Impl.Instance();
        }
    }

    public static FeatureIDComparer_Impl FeatureIDComparer
    {
        get
        {
            return FeatureIDComparer_Impl.Instance();
        }
    }

    public static FairyBonusIDComparer_Impl FairyBonusIDComparer
    {
        get
        {
            return FairyBonusIDComparer_Impl.Instance();
        }
    }

    public static FairyTypeComparer_Impl FairyTypeComparer
    {
        get
        {
            return FairyTypeComparer_Impl.Instance();
        }
    }

    public static BossCustomizationCategoryComparer_Impl BossCustomizationCategoryComparer
    {
        get
        {
            return BossCustomizationCategoryComparer_Impl.Instance();
        }
    }

    public static CustomizationUnlockTypeComparer_Impl CustomizationUnlockTypeComparer
    {
        get
        {
            return CustomizationUnlockTypeComparer_Impl.Instance();
        }
    }

    public static BossIDComparer_Impl BossIDComparer
    {
        get
        {
            return BossIDComparer_Impl.Instance();
        }
    }

    public static SkinIDComparer_Impl SkinIDComparer
    {
        get
        {
            return SkinIDComparer_Impl.Instance();
        }
    }

    public static ClothingIDComparer_Impl ClothingIDComparer
    {
        get
        {
            return ClothingIDComparer_Impl.Instance();
        }
    }

    public static ShoeIDComparer_Impl ShoeIDComparer
    {
        get
        {
            return ShoeIDComparer_Impl.Instance();
        }
    }

    public static BeardIDComparer_Impl BeardIDComparer
    {
        get
        {
            return BeardIDComparer_Impl.Instance();
        }
    }

    public static EyeIDComparer_Impl EyeIDComparer
    {
        get
        {
            return EyeIDComparer_Impl.Instance();
        }
    }

    public static HairIDComparer_Impl HairIDComparer
    {
        get
        {
            return HairIDComparer_Impl.Instance();
        }
    }

    public static MouthIDComparer_Impl MouthIDComparer
    {
        get
        {
            return MouthIDComparer_Impl.Instance();
        }
    }

    public static NoseIDComparer_Impl NoseIDComparer
    {
        get
        {
            return NoseIDComparer_Impl.Instance();
        }
    }

    public static HatIDComparer_Impl HatIDComparer
    {
        get
        {
            return HatIDComparer_Impl.Instance();
        }
    }

    public static GlassesIDComparer_Impl GlassesIDComparer
    {
        get
        {
            return GlassesIDComparer_Impl.Instance();
        }
    }

    public static BossVoiceIDComparer_Impl BossVoiceIDComparer
    {
        get
        {
            return BossVoiceIDComparer_Impl.Instance();
        }
    }

    public static BloodIDComparer_Impl BloodIDComparer
    {
        get
        {
            return BloodIDComparer_Impl.Instance();
        }
    }

    public static BossUnlockRequirementComparer_Impl BossUnlockRequirementComparer
    {
        get
        {
            return BossUnlockRequirementComparer_Impl.Instance();
        }
    }

    public static BossRewardTypeComparer_Impl BossRewardTypeComparer
    {
        get
        {
            return BossRewardTypeComparer_Impl.Instance();
        }
    }

    public static WeaponCustomizationCategoryComparer_Impl WeaponCustomizationCategoryComparer
    {
        get
        {
            return WeaponCustomizationCategoryComparer_Impl.Instance();
        }
    }

    public static WeaponCustomizationIDComparer_Impl WeaponCustomizationIDComparer
    {
        get
        {
            return WeaponCustomizationIDComparer_Impl.Instance();
        }
    }

    public static SoundLevelComparer_Impl SoundLevelComparer
    {
        get
        {
            return SoundLevelComparer_Impl.Instance();
        }
    }

    public static SoundEnumComparer_Impl SoundEnumComparer
    {
        get
        {
            return SoundEnumComparer_Impl.Instance();
        }
    }

    public static AmbientEnumComparer_Impl AmbientEnumComparer
    {
        get
        {
            return AmbientEnumComparer_Impl.Instance();
        }
    }

    public static SoundTypeComparer_Impl SoundTypeComparer
    {
        get
        {
            return SoundTypeComparer_Impl.Instance();
        }
    }

    public static ObjectiveCategoryComparer_Impl ObjectiveCategoryComparer
    {
        get
        {
            return ObjectiveCategoryComparer_Impl.Instance();
        }
    }

    public static ObjectiveIDComparer_Impl ObjectiveIDComparer
    {
        get
        {
            return ObjectiveIDComparer_Impl.Instance();
        }
    }

    public static FriendNotificationTypeComparer_Impl FriendNotificationTypeComparer
    {
        get
        {
            return FriendNotificationTypeComparer_Impl.Instance();
        }
    }

    public static FriendStatusComparer_Impl FriendStatusComparer
    {
        get
        {
            return FriendStatusComparer_Impl.Instance();
        }
    }

    public static ChatMessageTypeComparer_Impl ChatMessageTypeComparer
    {
        get
        {
            return ChatMessageTypeComparer_Impl.Instance();
        }
    }

    public static NotificationTypeComparer_Impl NotificationTypeComparer
    {
        get
        {
            return NotificationTypeComparer_Impl.Instance();
        }
    }

    public static IAPItemComparer_Impl IAPItemComparer
    {
        get
        {
            return IAPItemComparer_Impl.Instance();
        }
    }

    /// <summary>
    /// Returns the comparer for PurchaseType keys, even though the property is named for a
    /// conversion type.
    /// </summary>
    public static IAPConvertTypeComparer_Impl IAPConvertTypeComparer
    {
        get
        {
            return IAPConvertTypeComparer_Impl.Instance();
        }
    }

    public static LWFAnimationClipTypeComparer_Impl LWFAnimationClipTypeComparer
    {
        get
        {
            return LWFAnimationClipTypeComparer_Impl.Instance();
        }
    }

    public static LanguageComparer_Impl LanguageComparer
    {
        get
        {
            return LanguageComparer_Impl.Instance();
        }
    }

    public static LoginPanelModeComparer_Impl LoginPanelModeComparer
    {
        get
        {
            return LoginPanelModeComparer_Impl.Instance();
        }
    }

    public static MonsterAnimationsComparer_Impl MonsterAnimationsComparer
    {
        get
        {
            return MonsterAnimationsComparer_Impl.Instance();
        }
    }

    public static RoomStateComparer_Impl RoomStateComparer
    {
        get
        {
            return RoomStateComparer_Impl.Instance();
        }
    }

    public static LeaveReasonComparer_Impl LeaveReasonComparer
    {
        get
        {
            return LeaveReasonComparer_Impl.Instance();
        }
    }

    public static AlertPanelSizeComparer_Impl AlertPanelSizeComparer
    {
        get
        {
            return AlertPanelSizeComparer_Impl.Instance();
        }
    }

    public static PlayerAnimationsComparer_Impl PlayerAnimationsComparer
    {
        get
        {
            return PlayerAnimationsComparer_Impl.Instance();
        }
    }

    public static ClothesTypeComparer_Impl ClothesTypeComparer
    {
        get
        {
            return ClothesTypeComparer_Impl.Instance();
        }
    }

    public static SplatterAreaOrientationComparer_Impl SplatterAreaOrientationComparer
    {
        get
        {
            return SplatterAreaOrientationComparer_Impl.Instance();
        }
    }

    public static Stage1CoworkerAnimationsComparer_Impl Stage1CoworkerAnimationsComparer
    {
        get
        {
            return Stage1CoworkerAnimationsComparer_Impl.Instance();
        }
    }

    public static Stage1FlowerAnimationsComparer_Impl Stage1FlowerAnimationsComparer
    {
        get
        {
            return Stage1FlowerAnimationsComparer_Impl.Instance();
        }
    }

    public static Stage1MailManAnimationsComparer_Impl Stage1MailManAnimationsComparer
    {
        get
        {
            return Stage1MailManAnimationsComparer_Impl.Instance();
        }
    }

    public static GhostPaintingAnimationsComparer_Impl GhostPaintingAnimationsComparer
    {
        get
        {
            return GhostPaintingAnimationsComparer_Impl.Instance();
        }
    }

    public static TouchTypeComparer_Impl TouchTypeComparer
    {
        get
        {
            return TouchTypeComparer_Impl.Instance();
        }
    }

    public static TranslationModeComparer_Impl TranslationModeComparer
    {
        get
        {
            return TranslationModeComparer_Impl.Instance();
        }
    }

    public static WeaponAnimationsComparer_Impl WeaponAnimationsComparer
    {
        get
        {
            return WeaponAnimationsComparer_Impl.Instance();
        }
    }

    public static AimModeComparer_Impl AimModeComparer
    {
        get
        {
            return AimModeComparer_Impl.Instance();
        }
    }

    public static WhipAnimationComparer_Impl WhipAnimationComparer
    {
        get
        {
            return WhipAnimationComparer_Impl.Instance();
        }
    }

	//// GameObjectComparer
    public class GameObjectComparer_Impl : IEqualityComparer<GameObject>
	{
		/// <summary>
		/// Created on first request and then reused, so every collection that asks for this
		/// comparer gets the same object.
		/// </summary>
		public static GameObjectComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new GameObjectComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( GameObject x, GameObject y)
		{
			// Two references count as equal only when they point at the same scene object. Two
			// different objects with the same name or the same components still compare unequal.
			return x.GetInstanceID() == y.GetInstanceID();
		}

	    // Sets the hash code for obj.
	    public int GetHashCode(GameObject obj)
		{
			// The hash is the instance ID, so it stays consistent with Equals. These IDs are
			// assigned while the game runs, so a hash taken here should not be saved and compared
			// in a later session.
			return obj.GetInstanceID();
		}

		/// <summary>
		/// Stays null until Instance() is first called, then holds the one shared comparer for the
		/// rest of the run.
		/// </summary>
		static GameObjectComparer_Impl _instance = null;
	}

	//// EZDragDropEventComparer
    public class EZDragDropEventComparer_Impl : IEqualityComparer<EZDragDropEvent>
	{
		/// <summary>
		/// Same lazy pattern as the other comparers: built on the first call and returned unchanged
		/// afterwards.
		/// </summary>
		public static EZDragDropEventComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new EZDragDropEventComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( EZDragDropEvent x, EZDragDropEvent y )
		{
			// Enum values compare by their underlying number, so two names that share one number
			// count as the same key.
			return x == y;
		}

	    // Sets the hash code for obj.
	    public int GetHashCode(EZDragDropEvent obj)
		{
			// The hash is the enum's underlying number. For example, a member with value 3 hashes
			// to 3, which matches Equals because equal values always give equal hashes.
			return (int)obj;
		}

		static EZDragDropEventComparer_Impl _instance = null;
	}

	//// ControlCopyFlagsComparer
    public class ControlCopyFlagsComparer_Impl : IEqualityComparer<ControlCopyFlags>
	{
		public static ControlCopyFlagsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new ControlCopyFlagsComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals(ControlCopyFlags x, ControlCopyFlags y)
		{
			// Flag combinations compare as whole numbers, so a value with two flags set matches
			// only that exact combination and not either flag on its own.
			return x == y;
		}
        // Sets the hash code for obj.
        public int GetHashCode(ControlCopyFlags obj)
		{
			// A combined flag value hashes to its combined number. For example, flags 1 and 4
			// together hash to 5.
			return (int)obj;
		}

		static ControlCopyFlagsComparer_Impl _instance = null;
	}

	//// BackgroundMessageOutTypesComparer
    public class BackgroundMessageOutTypesComparer_Impl : IEqualityComparer<BackgroundMessageOutTypes>
	{
		public static BackgroundMessageOutTypesComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BackgroundMessageOutTypesComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( BackgroundMessageOutTypes x, BackgroundMessageOutTypes y )
		{
			return x == y;
		}
        // Sets the hash code for obj.
        public int GetHashCode(BackgroundMessageOutTypes obj)
		{
			return (int)obj;
		}

		static BackgroundMessageOutTypesComparer_Impl _instance = null;
	}

	//// BackgroundMessageInTypesComparer
    public class BackgroundMessageInTypesComparer_Impl : IEqualityComparer<BackgroundMessageInTypes>
	{
		public static BackgroundMessageInTypesComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BackgroundMessageInTypesComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( BackgroundMessageInTypes x, BackgroundMessageInTypes y )
		{
			return x == y;
		}
        // Sets the hash code for obj.
        public int GetHashCode(BackgroundMessageInTypes obj)
		{
			return (int)obj;
		}

		static BackgroundMessageInTypesComparer_Impl _instance = null;
	}

    //// BirdGameStateComparer
    public class BirdGameStateComparer_Impl : IEqualityComparer<BirdGameState>
    {
        public static BirdGameStateComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new BirdGameStateComparer_Impl();
            }
            return _instance;
        }

        // Determines if obj x is the same as obj y.
        public bool Equals(BirdGameState x, BirdGameState y)
        {
            return x == y;
        }

        // Sets the hash code for obj
        public int GetHashCode(BirdGameState obj)
        {
            return (int)obj;
        }

        static BirdGameStateComparer_Impl _instance = null;
    }

    //// BirdPrizeTypeComparer
    public class BirdPrizeTypeComparer_Impl : IEqualityComparer<BirdPrizeType>
    {
        public static BirdPrizeTypeComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new BirdPrizeTypeComparer_Impl();
            }
            return _instance;
        }

        // Determines if obj x is the same as obj y.
        public bool Equals(BirdPrizeType x, BirdPrizeType y)
        {
            return x == y;
        }

        // Sets the hash code for obj
        public int GetHashCode(BirdPrizeType obj)
        {
            return (int)obj;
        }

        static BirdPrizeTypeComparer_Impl _instance = null;
    }

    //// BirdGameSlotAnimationComparer
    public class BirdGameSlotAnimationComparer_Impl : IEqualityComparer<BirdGameSlotAnimation>
    {
        public static BirdGameSlotAnimationComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new BirdGameSlotAnimationComparer_Impl();
            }
            return _instance;
        }

        // Determines if obj x is the same as obj y.
        public bool Equals(BirdGameSlotAnimation x, BirdGameSlotAnimation y)
        {
            return x == y;
        }

        // Sets the hash code for obj
        public int GetHashCode(BirdGameSlotAnimation obj)
        {
            return (int)obj;
        }

        static BirdGameSlotAnimationComparer_Impl _instance = null;
    }

    //// BirdGameSlotStateComparer
    public class BirdGameSlotStateComparer_Impl : IEqualityComparer<BirdGameSlotState>
    {
        public static BirdGameSlotStateComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new BirdGameSlotStateComparer_Impl();
            }
            return _instance;
        }
        
        // Determines if obj x is the same as obj y.
        public bool Equals(BirdGameSlotState x, BirdGameSlotState y)
        {
            return x == y;
        }
        
        // Sets the hash code for obj
        public int GetHashCode(BirdGameSlotState obj)
        {
            return (int)obj;
        }
        
        static BirdGameSlotStateComparer_Impl _instance = null;
    }

	//// BossActionStateIDComparer
    public class BossActionStateIDComparer_Impl : IEqualityComparer<BossActionStateID>
	{
		public static BossActionStateIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossActionStateIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals(BossActionStateID x, BossActionStateID y)
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BossActionStateID obj)
		{
			return (int)obj;
		}

		static BossActionStateIDComparer_Impl _instance = null;
	}
	
	//// BossAnimationsComparer
    public class BossAnimationsComparer_Impl : IEqualityComparer<BossAnimations>
	{
		public static BossAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( BossAnimations x, BossAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BossAnimations obj)
		{
			return (int)obj;
		}
		
		static BossAnimationsComparer_Impl _instance = null;
	}


    //// BannerAnimationsComparer
    public class BannerAnimationsComparer_Impl : IEqualityComparer<BannerAnimations>
    {
        public static BannerAnimationsComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new BannerAnimationsComparer_Impl();
            }
            return _instance;
        }

        // Determines if obj x is the same as obj y.
        public bool Equals(BannerAnimations x, BannerAnimations y)
        {
            return x == y;
        }

        // Sets the hash code for obj
        public int GetHashCode(BannerAnimations obj)
        {
            return (int)obj;
        }

        static BannerAnimationsComparer_Impl _instance = null;
    }


	//// FinisherActionTypeComparer
    public class FinisherActionTypeComparer_Impl : IEqualityComparer<FinisherActionType>
	{
		public static FinisherActionTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FinisherActionTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( FinisherActionType x, FinisherActionType y )
		{
			return x == y;
		}
        /// <summary>
        /// Hashing by the underlying number keeps this comparer consistent with its value-based
        /// Equals.
        /// </summary>
        public int GetHashCode(FinisherActionType obj)
		{
			return (int)obj;
		}

		static FinisherActionTypeComparer_Impl _instance = null;
	}

	//// FinisherSwipeDirectionComparer
    public class FinisherSwipeDirectionComparer_Impl : IEqualityComparer<FinisherSwipeDirection>
	{
		public static FinisherSwipeDirectionComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FinisherSwipeDirectionComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( FinisherSwipeDirection x, FinisherSwipeDirection y )
		{
			return x == y;
		}
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(FinisherSwipeDirection obj)
		{
			return (int)obj;
		}

		static FinisherSwipeDirectionComparer_Impl _instance = null;
	}

	//// FinisherInputAnimationsComparer
    public class FinisherInputAnimationsComparer_Impl : IEqualityComparer<FinisherInputAnimations>
	{
		public static FinisherInputAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FinisherInputAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( FinisherInputAnimations x, FinisherInputAnimations y )
		{
			return x == y;
		}
		
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(FinisherInputAnimations obj)
		{
			return (int)obj;
		}
		
		static FinisherInputAnimationsComparer_Impl _instance = null;
	}
	
	//// FinisherAnimationsComparer
    public class FinisherAnimationsComparer_Impl : IEqualityComparer<FinisherAnimations>
	{
		public static FinisherAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FinisherAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( FinisherAnimations x, FinisherAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(FinisherAnimations obj)
		{
			return (int)obj;
		}
		
		static FinisherAnimationsComparer_Impl _instance = null;
	}

	//// DeviceTypeComparer
    public class DeviceTypeComparer_Impl : IEqualityComparer<DeviceType>
	{
		public static DeviceTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new DeviceTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( DeviceType x, DeviceType y )
		{
			return x == y;
		}

	    // Sets the hash code for obj.
        public int GetHashCode(DeviceType obj)
		{
			return (int)obj;
		}

		static DeviceTypeComparer_Impl _instance = null;
	}

	//// GameStateComparer
    public class GameStateComparer_Impl : IEqualityComparer<GameState>
	{
		public static GameStateComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new GameStateComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( GameState x, GameState y )
		{
			return x == y;
		}
        // Sets the hash code for obj
        public int GetHashCode(GameState obj)
		{
			return (int)obj;
		}
		
		static GameStateComparer_Impl _instance = null;
	}
	
	//// StageIDComparer
    public class StageIDComparer_Impl : IEqualityComparer<StageID>
	{
		public static StageIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new StageIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( StageID x, StageID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(StageID obj)
		{
			return (int)obj;
		}
		
		static StageIDComparer_Impl _instance = null;
	}
	
	//// WallIDComparer
    public class WallIDComparer_Impl : IEqualityComparer<WallID>
	{
		public static WallIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WallIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WallID x, WallID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WallID obj)
		{
			return (int)obj;
		}
		
		static WallIDComparer_Impl _instance = null;
	}
	
	//// MapIDComparer
    public class MapIDComparer_Impl : IEqualityComparer<MapID>
	{
		public static MapIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new MapIDComparer_Impl();
			}
			return _instance;
		}
		

	    // Determines if obj x is the same as obj y.
		public bool Equals( MapID x, MapID y )
		{
			return x == y;
		}

	    // Sets the hash code for obj
        public int GetHashCode(MapID obj)
		{
			return (int)obj;
		}

		static MapIDComparer_Impl _instance = null;
	}
	
	//// WeaponIDComparer
    public class WeaponIDComparer_Impl : IEqualityComparer<WeaponID>
	{
		public static WeaponIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WeaponIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WeaponID x, WeaponID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WeaponID obj)
		{
			return (int)obj;
		}
		
		static WeaponIDComparer_Impl _instance = null;
	}

	//// WeaponCategoryComparer
    public class WeaponCategoryComparer_Impl : IEqualityComparer<WeaponCategory>
	{
		public static WeaponCategoryComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WeaponCategoryComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WeaponCategory x, WeaponCategory y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WeaponCategory obj)
		{
			return (int)obj;
		}
		
		static WeaponCategoryComparer_Impl _instance = null;
	}

	//// WeaponLevelComparer
    public class WeaponLevelComparer_Impl : IEqualityComparer<WeaponLevel>
	{
		public static WeaponLevelComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WeaponLevelComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WeaponLevel x, WeaponLevel y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WeaponLevel obj)
		{
			return (int)obj;
		}
		
		static WeaponLevelComparer_Impl _instance = null;
	}
	//// WeaponPartIDComparer
    public class WeaponPartIDComparer_Impl : IEqualityComparer<WeaponPartID>
	{
		public static WeaponPartIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WeaponPartIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WeaponPartID x, WeaponPartID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WeaponPartID obj)
		{
			return (int)obj;
		}
		
		static WeaponPartIDComparer_Impl _instance = null;
	}

	//// BodyPartTypeComparer
    public class BodyPartTypeComparer_Impl : IEqualityComparer<BodyPartType>
	{
		public static BodyPartTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BodyPartTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( BodyPartType x, BodyPartType y )
		{
			return x == y;
		}

        // Sets the hash code for obj
        public int GetHashCode(BodyPartType obj)
		{
			return (int)obj;
		}

		static BodyPartTypeComparer_Impl _instance = null;
	}

	//// BossExpressionComparer
    public class BossExpressionComparer_Impl : IEqualityComparer<BossExpression>
	{
		public static BossExpressionComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossExpressionComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals(BossExpression x, BossExpression y)
		{
			return x == y;
		}
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(BossExpression obj)
		{
			return (int)obj;
		}
		
		static BossExpressionComparer_Impl _instance = null;
	}

	//// BossSoundComparer
    public class BossSoundComparer_Impl : IEqualityComparer<BossSound>
	{
		public static BossSoundComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossSoundComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals(BossSound x, BossSound y)
		{
			return x == y;
		}
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(BossSound obj)
		{
			return (int)obj;
		}
		
		static BossSoundComparer_Impl _instance = null;
	}

	//// BossTextIDComparer
    public class BossTextIDComparer_Impl : IEqualityComparer<BossTextID>
	{
		public static BossTextIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossTextIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals(BossTextID x, BossTextID y)
		{
			return x == y;
		}
		
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(BossTextID obj)
		{
			return (int)obj;
		}
		
		static BossTextIDComparer_Impl _instance = null;
	}

	//// BossStateComparer
    public class BossStateComparer_Impl : IEqualityComparer<BossState>
	{
		public static BossStateComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossStateComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals(BossState x, BossState y)
		{
			return x == y;
		}
		
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(BossState obj)
		{
			return (int)obj;
		}
		
		static BossStateComparer_Impl _instance = null;
	}

	//// WoundIDComparer
    public class WoundIDComparer_Impl : IEqualityComparer<WoundID>
	{
		public static WoundIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WoundIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WoundID x, WoundID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WoundID obj)
		{
			return (int)obj;
		}
		
		static WoundIDComparer_Impl _instance = null;
	}

	//// FeatureIDComparer
    public class FeatureIDComparer_Impl : IEqualityComparer<FeatureID>
	{
		public static FeatureIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FeatureIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( FeatureID x, FeatureID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(FeatureID obj)
		{
			return (int)obj;
		}
		
		static FeatureIDComparer_Impl _instance = null;
	}

	//// FairyBonusIDComparer
    public class FairyBonusIDComparer_Impl : IEqualityComparer<FairyBonusID>
	{
		public static FairyBonusIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FairyBonusIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( FairyBonusID x, FairyBonusID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(FairyBonusID obj)
		{
			return (int)obj;
		}
		
		static FairyBonusIDComparer_Impl _instance = null;
	}

	//// FairyTypeComparer
    public class FairyTypeComparer_Impl : IEqualityComparer<FairyType>
	{
		public static FairyTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FairyTypeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( FairyType x, FairyType y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(FairyType obj)
		{
			return (int)obj;
		}
		
		static FairyTypeComparer_Impl _instance = null;
	}

	//// BossCustomizationCategoryComparer
    public class BossCustomizationCategoryComparer_Impl : IEqualityComparer<BossCustomizationCategory>
	{
		public static BossCustomizationCategoryComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossCustomizationCategoryComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( BossCustomizationCategory x, BossCustomizationCategory y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BossCustomizationCategory obj)
		{
			return (int)obj;
		}
		
		static BossCustomizationCategoryComparer_Impl _instance = null;
	}

	//// CustomizationUnlockTypeComparer
    public class CustomizationUnlockTypeComparer_Impl : IEqualityComparer<CustomizationUnlockType>
	{
		public static CustomizationUnlockTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new CustomizationUnlockTypeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( CustomizationUnlockType x, CustomizationUnlockType y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(CustomizationUnlockType obj)
		{
			return (int)obj;
		}
		
		static CustomizationUnlockTypeComparer_Impl _instance = null;
	}

	//// BossIDComparer
    public class BossIDComparer_Impl : IEqualityComparer<BossID>
	{
		public static BossIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( BossID x, BossID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BossID obj)
		{
			return (int)obj;
		}
		
		static BossIDComparer_Impl _instance = null;
	}

	//// SkinIDComparer
    public class SkinIDComparer_Impl : IEqualityComparer<SkinID>
	{
		public static SkinIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new SkinIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( SkinID x, SkinID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(SkinID obj)
		{
			return (int)obj;
		}
		
		static SkinIDComparer_Impl _instance = null;
	}

	//// ClothingIDComparer
    public class ClothingIDComparer_Impl : IEqualityComparer<ClothingID>
	{
		public static ClothingIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new ClothingIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( ClothingID x, ClothingID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(ClothingID obj)
		{
			return (int)obj;
		}
		
		static ClothingIDComparer_Impl _instance = null;
	}

	//// ShoeIDComparer
    public class ShoeIDComparer_Impl : IEqualityComparer<ShoeID>
	{
		public static ShoeIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new ShoeIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( ShoeID x, ShoeID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(ShoeID obj)
		{
			return (int)obj;
		}
		
		static ShoeIDComparer_Impl _instance = null;
	}

	//// BeardIDComparer
    public class BeardIDComparer_Impl : IEqualityComparer<BeardID>
	{
		public static BeardIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BeardIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( BeardID x, BeardID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BeardID obj)
		{
			return (int)obj;
		}
		
		static BeardIDComparer_Impl _instance = null;
	}

	//// EyeIDComparer
    public class EyeIDComparer_Impl : IEqualityComparer<EyeID>
	{
		public static EyeIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new EyeIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( EyeID x, EyeID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(EyeID obj)
		{
			return (int)obj;
		}
		
		static EyeIDComparer_Impl _instance = null;
	}
	
	//// HairIDComparer
    public class HairIDComparer_Impl : IEqualityComparer<HairID>
	{
		public static HairIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new HairIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( HairID x, HairID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(HairID obj)
		{
			return (int)obj;
		}
		
		static HairIDComparer_Impl _instance = null;
	}

	//// MouthIDComparer
    public class MouthIDComparer_Impl : IEqualityComparer<MouthID>
	{
		public static MouthIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new MouthIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( MouthID x, MouthID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(MouthID obj)
		{
			return (int)obj;
		}
		
		static MouthIDComparer_Impl _instance = null;
	}
	
	//// NoseIDComparer
    public class NoseIDComparer_Impl : IEqualityComparer<NoseID>
	{
		public static NoseIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new NoseIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( NoseID x, NoseID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(NoseID obj)
		{
			return (int)obj;
		}
		
		static NoseIDComparer_Impl _instance = null;
	}

	//// HatIDComparer
    public class HatIDComparer_Impl : IEqualityComparer<HatID>
	{
		public static HatIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new HatIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( HatID x, HatID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(HatID obj)
		{
			return (int)obj;
		}
		
		static HatIDComparer_Impl _instance = null;
	}

	//// GlassesIDComparer
    public class GlassesIDComparer_Impl : IEqualityComparer<GlassesID>
	{
		public static GlassesIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new GlassesIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( GlassesID x, GlassesID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(GlassesID obj)
		{
			return (int)obj;
		}
		
		static GlassesIDComparer_Impl _instance = null;
	}

	//// BossVoiceIDComparer
    public class BossVoiceIDComparer_Impl : IEqualityComparer<BossVoiceID>
	{
		public static BossVoiceIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossVoiceIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( BossVoiceID x, BossVoiceID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BossVoiceID obj)
		{
			return (int)obj;
		}
		
		static BossVoiceIDComparer_Impl _instance = null;
	}

	//// BloodIDComparer
    public class BloodIDComparer_Impl : IEqualityComparer<BloodID>
	{
		public static BloodIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BloodIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( BloodID x, BloodID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BloodID obj)
		{
			return (int)obj;
		}
		
		static BloodIDComparer_Impl _instance = null;
	}

	//// BossUnlockRequirementComparer
    public class BossUnlockRequirementComparer_Impl : IEqualityComparer<BossUnlockRequirement>
	{
		public static BossUnlockRequirementComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossUnlockRequirementComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals(BossUnlockRequirement x, BossUnlockRequirement y)
		{
			return x == y;
		}
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(BossUnlockRequirement obj)
		{
			return (int)obj;
		}
		
		static BossUnlockRequirementComparer_Impl _instance = null;
	}

	//// BossRewardTypeComparer
    public class BossRewardTypeComparer_Impl : IEqualityComparer<BossRewardType>
	{
		public static BossRewardTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new BossRewardTypeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( BossRewardType x, BossRewardType y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(BossRewardType obj)
		{
			return (int)obj;
		}
		
		static BossRewardTypeComparer_Impl _instance = null;
	}

	//// WeaponCustomizationCategoryComparer
    public class WeaponCustomizationCategoryComparer_Impl : IEqualityComparer<WeaponCustomizationCategory>
	{
		public static WeaponCustomizationCategoryComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WeaponCustomizationCategoryComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WeaponCustomizationCategory x, WeaponCustomizationCategory y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WeaponCustomizationCategory obj)
		{
			return (int)obj;
		}
		
		static WeaponCustomizationCategoryComparer_Impl _instance = null;
	}

	//// WeaponCustomizationIDComparer
    public class WeaponCustomizationIDComparer_Impl : IEqualityComparer<WeaponCustomizationID>
	{
		public static WeaponCustomizationIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WeaponCustomizationIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WeaponCustomizationID x, WeaponCustomizationID y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(WeaponCustomizationID obj)
		{
			return (int)obj;
		}
		
		static WeaponCustomizationIDComparer_Impl _instance = null;
	}

	//// SoundLevelComparer
    public class SoundLevelComparer_Impl : IEqualityComparer<SoundLevel>
	{
		public static SoundLevelComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new SoundLevelComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( SoundLevel x, SoundLevel y )
		{
			return x == y;
		}
        // Sets the hash code for obj
        public int GetHashCode(SoundLevel obj)
		{
			return (int)obj;
		}

		static SoundLevelComparer_Impl _instance = null;
	}

    //// SoundEnumComparer
    public class SoundEnumComparer_Impl : IEqualityComparer<SoundEnum>
    {
        public static SoundEnumComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new SoundEnumComparer_Impl();
            }
            return _instance;
        }
        // Determines if obj x is the same as obj y.
        public bool Equals(SoundEnum x, SoundEnum y)
        {
            return x == y;
        }
        // Sets the hash code for obj
        public int GetHashCode(SoundEnum obj)
        {
            return (int)obj;
        }
        /// <summary>
        /// Holds the single shared SoundEnum comparer once Instance() has run.
        /// </summary>
        static SoundEnumComparer_Impl _instance = null;
    }

    //// AmbientEnumComparer
    public class AmbientEnumComparer_Impl : IEqualityComparer<AmbientEnum>
    {
        public static AmbientEnumComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new AmbientEnumComparer_Impl();
            }
            return _instance;
        }

        // Determines if obj x is the same as obj y.
        public bool Equals(AmbientEnum x, AmbientEnum y)
        {
            return x == y;
        }

        // Sets the hash code for obj
        public int GetHashCode(AmbientEnum obj)
        {
            return (int)obj;
        }

        static AmbientEnumComparer_Impl _instance = null;
    }

	//// SoundTypeComparer
    public class SoundTypeComparer_Impl : IEqualityComparer<SoundType>
	{
		public static SoundTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new SoundTypeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( SoundType x, SoundType y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(SoundType obj)
		{
			return (int)obj;
		}
		
		static SoundTypeComparer_Impl _instance = null;
	}

	//// ObjectiveCategoryComparer
    public class ObjectiveCategoryComparer_Impl : IEqualityComparer<ObjectiveCategory>
	{
		public static ObjectiveCategoryComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new ObjectiveCategoryComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals(ObjectiveCategory x, ObjectiveCategory y)
		{
			return x == y;
		}
		/// <summary>
		/// The hash is the underlying value, which matches the value-based Equals above.
		/// </summary>
		public int GetHashCode(ObjectiveCategory obj)
		{
			return (int)obj;
		}

		static ObjectiveCategoryComparer_Impl _instance = null;
	}

	//// ObjectiveIDComparer
    public class ObjectiveIDComparer_Impl : IEqualityComparer<ObjectiveID>
	{
		public static ObjectiveIDComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new ObjectiveIDComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals(ObjectiveID x, ObjectiveID y)
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(ObjectiveID obj)
		{
			return (int)obj;
		}
		
		static ObjectiveIDComparer_Impl _instance = null;
	}

	//// FriendNotificationTypeComparer
    public class FriendNotificationTypeComparer_Impl : IEqualityComparer<FriendNotificationType>
	{
		public static FriendNotificationTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FriendNotificationTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( FriendNotificationType x, FriendNotificationType y )
		{
			return x == y;
		}
        // Sets the hash code for obj
        public int GetHashCode(FriendNotificationType obj)
		{
			return (int)obj;
		}

		static FriendNotificationTypeComparer_Impl _instance = null;
	}

	//// FriendStatusComparer
    public class FriendStatusComparer_Impl : IEqualityComparer<FriendStatus>
	{
		public static FriendStatusComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new FriendStatusComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( FriendStatus x, FriendStatus y )
		{
			return x == y;
		}

	    // Sets the hash code for obj
        public int GetHashCode(FriendStatus obj)
		{
			return (int)obj;
		}

		static FriendStatusComparer_Impl _instance = null;
	}

	//// ChatMessageTypeComparer
    public class ChatMessageTypeComparer_Impl : IEqualityComparer<ChatMessageType>
	{
		public static ChatMessageTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new ChatMessageTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( ChatMessageType x, ChatMessageType y )
		{
			return x == y;
		}
        /// <summary>
        /// The hash is the underlying value, which matches the value-based Equals above.
        /// </summary>
        public int GetHashCode(ChatMessageType obj)
		{
			return (int)obj;
		}

		static ChatMessageTypeComparer_Impl _instance = null;
	}

	//// NotificationTypeComparer
    public class NotificationTypeComparer_Impl : IEqualityComparer<NotificationType>
	{
		public static NotificationTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new NotificationTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( NotificationType x, NotificationType y )
		{
			return x == y;
		}

	    // Sets the hash code for obj
        public int GetHashCode(NotificationType obj)
		{
			return (int)obj;
		}

		static NotificationTypeComparer_Impl _instance = null;
	}

	//// IAPItemComparer
    public class IAPItemComparer_Impl : IEqualityComparer<IAPItem>
	{
		public static IAPItemComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new IAPItemComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( IAPItem x, IAPItem y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(IAPItem obj)
		{
			// Purchase items hash by their underlying number, so a dictionary keyed by IAPItem
			// spreads its items by enum value.
			return (int)obj;
		}
		
		static IAPItemComparer_Impl _instance = null;
	}


    //// IAPConvertTypeComparer_Impl
    public class IAPConvertTypeComparer_Impl : IEqualityComparer<PurchaseType>
    {
        /// <summary>
        /// The comparer type is named for a conversion type, but it compares PurchaseType values.
        /// Callers reach it through IAPConvertTypeComparer.
        /// </summary>
        public static IAPConvertTypeComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new IAPConvertTypeComparer_Impl();
            }
            return _instance;
        }

        // Determines if obj x is the same as obj y.
        public bool Equals(PurchaseType x, PurchaseType y)
        {
            // PurchaseType values are equal when their underlying numbers match.
            return x == y;
        }

        // Sets the hash code for obj
        public int GetHashCode(PurchaseType obj)
        {
            // The hash is the PurchaseType's underlying number, which keeps it consistent with
            // Equals.
            return (int)obj;
        }

        /// <summary>
        /// Holds the one shared PurchaseType comparer once Instance() has run.
        /// </summary>
        static IAPConvertTypeComparer_Impl _instance = null;
    }

	//// LWFAnimationClipTypeComparer
    public class LWFAnimationClipTypeComparer_Impl : IEqualityComparer<LWFAnimationClipType>
	{
		public static LWFAnimationClipTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new LWFAnimationClipTypeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( LWFAnimationClipType x, LWFAnimationClipType y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(LWFAnimationClipType obj)
		{
			return (int)obj;
		}
		
		static LWFAnimationClipTypeComparer_Impl _instance = null;
	}

	//// LanguageComparer
    public class LanguageComparer_Impl : IEqualityComparer<Language>
	{
		public static LanguageComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new LanguageComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( Language x, Language y )
		{
			return x == y;
		}

	    // Sets the hash code for obj.
        public int GetHashCode(Language obj)
		{
			return (int)obj;
		}

		static LanguageComparer_Impl _instance = null;
	}

	//// LoginPanelModeComparer
    public class LoginPanelModeComparer_Impl : IEqualityComparer<LoginPanelMode>
	{
		public static LoginPanelModeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new LoginPanelModeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( LoginPanelMode x, LoginPanelMode y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(LoginPanelMode obj)
		{
			return (int)obj;
		}
		
		static LoginPanelModeComparer_Impl _instance = null;
	}

	//// MonsterAnimationsComparer
    public class MonsterAnimationsComparer_Impl : IEqualityComparer<MonsterAnimations>
	{
		public static MonsterAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new MonsterAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( MonsterAnimations x, MonsterAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(MonsterAnimations obj)
		{
			return (int)obj;
		}
		
		static MonsterAnimationsComparer_Impl _instance = null;
	}

	//// RoomStateComparer
    public class RoomStateComparer_Impl : IEqualityComparer<RoomState>
	{
		public static RoomStateComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new RoomStateComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( RoomState x, RoomState y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj.
        public int GetHashCode(RoomState obj)
		{
			return (int)obj;
		}
		
		static RoomStateComparer_Impl _instance = null;
	}

	//// LeaveReasonComparer
    public class LeaveReasonComparer_Impl : IEqualityComparer<LeaveReason>
	{
		public static LeaveReasonComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new LeaveReasonComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( LeaveReason x, LeaveReason y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj.
        public int GetHashCode(LeaveReason obj)
		{
			return (int)obj;
		}
		
		static LeaveReasonComparer_Impl _instance = null;
	}

	//// AlertPanelSizeComparer
    public class AlertPanelSizeComparer_Impl : IEqualityComparer<AlertPanelSize>
	{
		public static AlertPanelSizeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new AlertPanelSizeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( AlertPanelSize x, AlertPanelSize y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(AlertPanelSize obj)
		{
			return (int)obj;
		}
		
		static AlertPanelSizeComparer_Impl _instance = null;
	}

	//// PlayerAnimationsComparer
    public class PlayerAnimationsComparer_Impl : IEqualityComparer<PlayerAnimations>
	{
		public static PlayerAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new PlayerAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( PlayerAnimations x, PlayerAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(PlayerAnimations obj)
		{
			return (int)obj;
		}
		
		static PlayerAnimationsComparer_Impl _instance = null;
	}

	//// ClothesTypeComparer
    public class ClothesTypeComparer_Impl : IEqualityComparer<ClothesType>
	{
		public static ClothesTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new ClothesTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( ClothesType x, ClothesType y )
		{
			return x == y;
		}
        // Sets the hash code for obj.
        public int GetHashCode(ClothesType obj)
		{
			return (int)obj;
		}

		static ClothesTypeComparer_Impl _instance = null;
	}

	//// SplatterAreaOrientationComparer
    public class SplatterAreaOrientationComparer_Impl : IEqualityComparer<SplatterAreaOrientation>
	{
		public static SplatterAreaOrientationComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new SplatterAreaOrientationComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( SplatterAreaOrientation x, SplatterAreaOrientation y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(SplatterAreaOrientation obj)
		{
			return (int)obj;
		}
		
		static SplatterAreaOrientationComparer_Impl _instance = null;
	}

	//// Stage1CoworkerAnimationsComparer
    public class Stage1CoworkerAnimationsComparer_Impl : IEqualityComparer<Stage1CoworkerAnimations>
	{
		public static Stage1CoworkerAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new Stage1CoworkerAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( Stage1CoworkerAnimations x, Stage1CoworkerAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(Stage1CoworkerAnimations obj)
		{
			return (int)obj;
		}
		
		static Stage1CoworkerAnimationsComparer_Impl _instance = null;
	}

	//// Stage1FlowerAnimationsComparer
    public class Stage1FlowerAnimationsComparer_Impl : IEqualityComparer<Stage1FlowerAnimations>
	{
		public static Stage1FlowerAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new Stage1FlowerAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( Stage1FlowerAnimations x, Stage1FlowerAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(Stage1FlowerAnimations obj)
		{
			return (int)obj;
		}
		
		static Stage1FlowerAnimationsComparer_Impl _instance = null;
	}

	//// Stage1MailManAnimationsComparer
    public class Stage1MailManAnimationsComparer_Impl : IEqualityComparer<Stage1MailManAnimations>
	{
		public static Stage1MailManAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new Stage1MailManAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( Stage1MailManAnimations x, Stage1MailManAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(Stage1MailManAnimations obj)
		{
			return (int)obj;
		}
		
		static Stage1MailManAnimationsComparer_Impl _instance = null;
	}

	//// GhostPaintingAnimationsComparer
    public class GhostPaintingAnimationsComparer_Impl : IEqualityComparer<GhostPaintingAnimations>
	{
		public static GhostPaintingAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new GhostPaintingAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( GhostPaintingAnimations x, GhostPaintingAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(GhostPaintingAnimations obj)
		{
			return (int)obj;
		}
		
		static GhostPaintingAnimationsComparer_Impl _instance = null;
	}

	//// TouchTypeComparer
    public class TouchTypeComparer_Impl : IEqualityComparer<TouchType>
	{
		public static TouchTypeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new TouchTypeComparer_Impl();
			}
			return _instance;
		}

	    // Determines if obj x is the same as obj y.
		public bool Equals( TouchType x, TouchType y )
		{
			return x == y;
		}
        // Sets the hash code for obj.
        public int GetHashCode(TouchType obj)
		{
			return (int)obj;
		}

		static TouchTypeComparer_Impl _instance = null;
	}

	//// TranslationModeComparer
    public class TranslationModeComparer_Impl : IEqualityComparer<TranslationMode>
	{
		public static TranslationModeComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new TranslationModeComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( TranslationMode x, TranslationMode y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj
        public int GetHashCode(TranslationMode obj)
		{
			return (int)obj;
		}
		
		static TranslationModeComparer_Impl _instance = null;
	}

	//// WeaponAnimationsComparer
    public class WeaponAnimationsComparer_Impl : IEqualityComparer<WeaponAnimations>
	{
		public static WeaponAnimationsComparer_Impl Instance()
		{
			if( _instance == null )
			{
				_instance = new WeaponAnimationsComparer_Impl();
			}
			return _instance;
		}
		
	    // Determines if obj x is the same as obj y.
		public bool Equals( WeaponAnimations x, WeaponAnimations y )
		{
			return x == y;
		}
		
	    // Sets the hash code for obj.
        public int GetHashCode(WeaponAnimations obj)
		{
			return (int)obj;
		}
		
		static WeaponAnimationsComparer_Impl _instance = null;
	}




    //// AimModeComparer
    public class AimModeComparer_Impl : IEqualityComparer<AimMode>
    {
        public static AimModeComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new AimModeComparer_Impl();
            }
            return _instance;
        }
        
        // Determines if obj x is the same as obj y.
        public bool Equals(AimMode x, AimMode y)
        {
            return x == y;
        }
        
        // Sets the hash code for obj.
        public int GetHashCode(AimMode obj)
        {
            return (int)obj;
        }
        
        static AimModeComparer_Impl _instance = null;
    }


    //// WhipAnimationComparer
    public class WhipAnimationComparer_Impl : IEqualityComparer<WhipAnimation>
    {
        public static WhipAnimationComparer_Impl Instance()
        {
            if (_instance == null)
            {
                _instance = new WhipAnimationComparer_Impl();
            }
            return _instance;
        }
        
        // Determines if obj x is the same as obj y.
        public bool Equals(WhipAnimation x, WhipAnimation y)
        {
            return x == y;
        }
        
        // Sets the hash code for obj.
        public int GetHashCode(WhipAnimation obj)
        {
            return (int)obj;
        }
        
        /// <summary>
        /// The last of the shared comparers. A new enumeration needs its own nested comparer with
        /// the same Instance() pattern, plus a matching static property at the top of this class.
        /// </summary>
        static WhipAnimationComparer_Impl _instance = null;
    }
	
}
