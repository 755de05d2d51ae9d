// Stand-in for Unity's StateMachineBehaviour and AnimatorStateInfo (UnityEngine): per-state callbacks of the plain Animator.
namespace UnityEngine
{
    /// <summary>A plain class here (Unity's is a ScriptableObject): create with new, add with Animator.State.AddBehaviour.</summary>
    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        /// <summary>Each Animator gets its own copy (fields copied as they are).</summary>
        internal StateMachineBehaviour Copy() => (StateMachineBehaviour)MemberwiseClone();
    }

    public struct AnimatorStateInfo
    {
        internal string name, layerName;

        /// <summary>Loops counted in the integer part.</summary>
        public float normalizedTime { get; internal set; }

        /// <summary>"State" or "Layer.State".</summary>
        public bool IsName(string n) => n == name || n == layerName + "." + name;
    }
}
