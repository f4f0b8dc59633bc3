// Stand-in for the Unity engine's Animator: named states with a length in game time and the
// StateMachineBehaviours set on them. Which states an animator has is the animator asset's data: the player
// sets it up with AddState. Play/SetTrigger take effect on the animator's next update, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string _name;
        public bool IsName(string name) { return _name != null && _name == name; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        sealed class State
        {
            public string Name, Next;
            public float Length;
            public readonly List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();
        }

        readonly Dictionary<string, State> _states = new Dictionary<string, State>();
        string _default;
        State _current;
        float _stateTime;
        string _pending;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name) { return name.GetHashCode(); }

        /// <summary>Set-up of the animator asset (player/ and tests): a state, its length in seconds (0: it stays),
        /// the state it goes on to when it ends (null: the default state), and its behaviours. The first state is the default.</summary>
        public void AddState(string name, float length, string next, params StateMachineBehaviour[] behaviours)
        {
            var s = new State { Name = name, Length = length, Next = next };
            s.Behaviours.AddRange(behaviours);
            _states[name] = s;
            if (_default == null) _default = name;
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!_states.ContainsKey(stateName)) { Debug.LogWarning("Animator.GotoState: State could not be found (" + stateName + ")"); return; }
            _pending = stateName;
        }
        /// <summary>A trigger leads to the state of that name, if the animator has one; else it does nothing.</summary>
        public void SetTrigger(string name) { if (_states.ContainsKey(name)) _pending = name; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (_current == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { _name = _current.Name };
        }

        void OnEnable() { _current = null; _pending = null; }

        /// <summary>One animator update: a pending Play/trigger, else the default state at first, then the state's time.</summary>
        internal void _update(float deltaTime)
        {
            if (_pending != null) { var p = _pending; _pending = null; _enter(_states[p]); return; }
            if (_current == null)
            {
                if (_default != null) _enter(_states[_default]);
                return;
            }
            _stateTime += deltaTime * speed;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in _current.Behaviours.ToArray()) _call(() => b.OnStateUpdate(this, info, 0));
            if (_current.Length > 0f && _stateTime >= _current.Length)
            {
                // A Play or trigger set while the state exits is taken instead of the state's own next state.
                _exit();
                var next = _pending ?? _current.Next ?? _default;
                _pending = null;
                _enter(_states[next], false);
            }
        }

        void _exit()
        {
            var old = _current;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in old.Behaviours.ToArray())
            {
                _call(() => b.OnStateExit(this, info, 0));
                _call(() => b.OnStateMachineExit(this, StringToHash(old.Name)));
            }
        }

        void _enter(State state, bool exitCurrent = true)
        {
            if (exitCurrent && _current != null) _exit();
            _current = state;
            _stateTime = 0f;
            var entered = GetCurrentAnimatorStateInfo(0);
            foreach (var b in state.Behaviours.ToArray())
            {
                _call(() => b.OnStateMachineEnter(this, StringToHash(state.Name)));
                _call(() => b.OnStateEnter(this, entered, 0));
            }
        }

        static void _call(Action a) { try { a(); } catch (Exception e) { PlayerLoop.Report(e); } }
    }
}
