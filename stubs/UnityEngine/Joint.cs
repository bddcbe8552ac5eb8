// Stand-in for UnityEngine.Joint and its kinds (FixedJoint, SpringJoint, HingeJoint, CharacterJoint,
// ConfigurableJoint) with their limit structs: joints are not simulated, so they only keep their settings.
namespace UnityEngine
{
	public class Joint : Component
	{
		public Joint()
		{
			breakForce = float.PositiveInfinity;
			breakTorque = float.PositiveInfinity;
			axis = Vector3.right;
			autoConfigureConnectedAnchor = true;
			enablePreprocessing = true;
		}

		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public Vector3 axis { get; set; }
		public bool autoConfigureConnectedAnchor { get; set; }
		/// <summary>
		/// Whatever this is set to, the joint never breaks in this stub, since no force acts on it.
		/// In Unity, a joint whose applied force passes breakForce is removed from its object.
		/// </summary>
		public float breakForce { get; set; }
		public float breakTorque { get; set; }
		public bool enableCollision { get; set; }
		public bool enablePreprocessing { get; set; }
		public float massScale { get; set; } = 1f;
		public float connectedMassScale { get; set; } = 1f;
		/// <summary>
		/// Always zero in this stub, since no joint is simulated. In Unity, currentForce and
		/// currentTorque report what the physics engine applied to hold the joint together.
		/// </summary>
		public Vector3 currentForce { get { return Vector3.zero; } }
		public Vector3 currentTorque { get { return Vector3.zero; } }
	}

	public class FixedJoint : Joint
	{
	}

	public class SpringJoint : Joint
	{
		public SpringJoint()
		{
			spring = 10f;
			damper = 0.2f;
			tolerance = 0.025f;
		}

		public float spring { get; set; }
		public float damper { get; set; }
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
		public float tolerance { get; set; }
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct JointMotor
	{
		public float targetVelocity { get; set; }
		public float force { get; set; }
		public bool freeSpin { get; set; }
	}

	public struct JointLimits
	{
		public float min { get; set; }
		public float max { get; set; }
		public float bounciness { get; set; }
		public float bounceMinVelocity { get; set; }
		public float contactDistance { get; set; }
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor { get; set; }
		public JointLimits limits { get; set; }
		public JointSpring spring { get; set; }
		public bool useMotor { get; set; }
		public bool useLimits { get; set; }
		public bool useSpring { get; set; }
		/// <summary>
		/// Always zero here. Unity reports the hinge's current angle in degrees and its angular
		/// velocity from the simulation.
		/// </summary>
		public float angle { get { return 0f; } }
		public float velocity { get { return 0f; } }
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
		public float bounciness { get; set; }
		public float contactDistance { get; set; }
	}

	public struct SoftJointLimitSpring
	{
		public float spring { get; set; }
		public float damper { get; set; }
	}

	public struct JointDrive
	{
		public float positionSpring { get; set; }
		public float positionDamper { get; set; }
		public float maximumForce { get; set; }
	}

	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis { get; set; } = Vector3.up;
		public SoftJointLimit lowTwistLimit { get; set; }
		public SoftJointLimit highTwistLimit { get; set; }
		public SoftJointLimit swing1Limit { get; set; }
		public SoftJointLimit swing2Limit { get; set; }
		public SoftJointLimitSpring twistLimitSpring { get; set; }
		public SoftJointLimitSpring swingLimitSpring { get; set; }
		public bool enableProjection { get; set; }
		public float projectionDistance { get; set; } = 0.1f;
		public float projectionAngle { get; set; } = 180f;
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJoint()
		{
			xMotion = ConfigurableJointMotion.Free;
			yMotion = ConfigurableJointMotion.Free;
			zMotion = ConfigurableJointMotion.Free;
			angularXMotion = ConfigurableJointMotion.Free;
			angularYMotion = ConfigurableJointMotion.Free;
			angularZMotion = ConfigurableJointMotion.Free;
			secondaryAxis = Vector3.up;
			targetRotation = Quaternion.identity;
		}

		public Vector3 secondaryAxis { get; set; }
		public ConfigurableJointMotion xMotion { get; set; }
		public ConfigurableJointMotion yMotion { get; set; }
		public ConfigurableJointMotion zMotion { get; set; }
		public ConfigurableJointMotion angularXMotion { get; set; }
		public ConfigurableJointMotion angularYMotion { get; set; }
		public ConfigurableJointMotion angularZMotion { get; set; }
		public SoftJointLimit linearLimit { get; set; }
		public SoftJointLimit lowAngularXLimit { get; set; }
		public SoftJointLimit highAngularXLimit { get; set; }
		public SoftJointLimit angularYLimit { get; set; }
		public SoftJointLimit angularZLimit { get; set; }
		public SoftJointLimitSpring linearLimitSpring { get; set; }
		public SoftJointLimitSpring angularXLimitSpring { get; set; }
		public SoftJointLimitSpring angularYZLimitSpring { get; set; }
		public JointDrive xDrive { get; set; }
		public JointDrive yDrive { get; set; }
		public JointDrive zDrive { get; set; }
		public JointDrive angularXDrive { get; set; }
		public JointDrive angularYZDrive { get; set; }
		public JointDrive slerpDrive { get; set; }
		public RotationDriveMode rotationDriveMode { get; set; }
		public Vector3 targetPosition { get; set; }
		public Vector3 targetVelocity { get; set; }
		public Quaternion targetRotation { get; set; }
		public Vector3 targetAngularVelocity { get; set; }
		public JointProjectionMode projectionMode { get; set; }
		public float projectionDistance { get; set; } = 0.1f;
		public float projectionAngle { get; set; } = 180f;
		public bool configuredInWorldSpace { get; set; }
		public bool swapBodies { get; set; }
	}
}
