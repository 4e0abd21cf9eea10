// Stand-in for the RootMotion.FinalIK package: the solver weights the scripts set are kept; no IK is solved.
using UnityEngine;

namespace RootMotion.FinalIK
{
    /// <summary>
    /// Only hold the weights scripts set; no solver runs, so no bone moves.
    /// </summary>
    public class IKSolverLookAt { public float headWeight = 1; }
    public class BendConstraint { public float weight; }
    public class FBIKChain { public BendConstraint bendConstraint = new BendConstraint(); }
    public class IKSolverFullBodyBiped
    {
        public float IKPositionWeight;
        public FBIKChain leftArmChain = new FBIKChain(), rightArmChain = new FBIKChain();
    }
    public class IKSolverLimb { public float IKPositionWeight; }

    public class LookAtIK : MonoBehaviour { public IKSolverLookAt solver = new IKSolverLookAt(); }
    public class FullBodyBipedIK : MonoBehaviour { public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped(); }
    public class LimbIK : MonoBehaviour { public IKSolverLimb solver = new IKSolverLimb(); }
    public class HandPoser : MonoBehaviour { public float weight, localRotationWeight; }

    public class InteractionObject : MonoBehaviour
    {
        public class Multiplier { public float multiplier; }
        public Multiplier[] multipliers = new Multiplier[0];
    }
}
