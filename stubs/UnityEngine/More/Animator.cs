// Stand-in for the Unity engine (UnityEngine): Animator (Mecanim), its controller and state machine behaviours.
// Nothing moves. The Animator keeps its parameters and the name of the state it is in. The controller
// asset is not here, so its graph is a small table the host may fill: the behaviours on a state, the
// state a trigger leads to, states that move on by themselves after a time, and the clips' events (a
// message sent once a state has run so long). With no table, the state is simply the last one played
// or the last trigger set.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string name)
        {
            stateName = name;
        }

        public bool IsName(string name)
        {
            return stateName != null && stateName == name;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class RuntimeAnimatorController : Object
    {
        public string defaultState;

        internal readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
        internal readonly Dictionary<string, KeyValuePair<float, string>> exits = new Dictionary<string, KeyValuePair<float, string>>();
        internal readonly List<AnimatorEvent> events = new List<AnimatorEvent>();

        public RuntimeAnimatorController() { }
        public RuntimeAnimatorController(string name) { this.name = name; }

        public void AddBehaviour(string state, StateMachineBehaviour behaviour)
        {
            List<StateMachineBehaviour> list;
            if (!behaviours.TryGetValue(state, out list)) behaviours[state] = list = new List<StateMachineBehaviour>();
            list.Add(behaviour);
        }

        // Setting this trigger (or this bool to true) moves the animator to the state.
        public void AddTransition(string parameter, string state)
        {
            transitions[parameter] = state;
        }

        // After the given seconds in the state, the animator moves on to the next one.
        public void AddExit(string state, float seconds, string next)
        {
            exits[state] = new KeyValuePair<float, string>(seconds, next);
        }

        // After the given seconds in the state, the clip's event sends the message to the scripts on
        // the receiver (with none, on the animator's own object).
        public void AddEvent(string state, float seconds, string function, GameObject receiver = null)
        {
            events.Add(new AnimatorEvent { state = state, seconds = seconds, function = function, receiver = receiver });
        }
    }

    internal class AnimatorEvent
    {
        public string state, function;
        public float seconds;
        public GameObject receiver;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;

        RuntimeAnimatorController controller;
        string state;
        float stateStartedAt;

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly List<AnimatorEvent> fired = new List<AnimatorEvent>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                if (controller == value) return;
                ExitState();
                controller = value;
                state = null;
                if (controller != null && controller.defaultState != null) EnterState(controller.defaultState);
            }
        }

        public string CurrentState { get { Advance(); return state; } }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) Follow(name);
        }

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) ? v : triggers.Contains(name);
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            string to;
            if (controller != null && controller.transitions.TryGetValue(name, out to))
            {
                triggers.Remove(name);
                ChangeState(to);
            }
            else
            {
                ChangeState(name);
            }
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            ChangeState(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return Info();
        }

        // Each frame: timed exits, then OnStateUpdate of the current state's behaviours.
        internal override void EngineFrame()
        {
            if (!enabled || state == null) return;
            Advance();
            FireEvents();
            List<StateMachineBehaviour> list;
            if (state != null && controller != null && controller.behaviours.TryGetValue(state, out list))
            {
                foreach (StateMachineBehaviour b in list.ToArray()) b.OnStateUpdate(this, Info(), 0);
            }
        }

        float Now { get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }

        AnimatorStateInfo Info()
        {
            return new AnimatorStateInfo(state);
        }

        void Follow(string parameter)
        {
            string to;
            if (controller != null && controller.transitions.TryGetValue(parameter, out to)) ChangeState(to);
        }

        void ChangeState(string to)
        {
            FireEvents();
            ExitState();
            EnterState(to);
        }

        void ExitState()
        {
            if (state == null) return;
            AnimatorStateInfo info = Info();
            List<StateMachineBehaviour> list;
            if (controller != null && controller.behaviours.TryGetValue(state, out list))
            {
                foreach (StateMachineBehaviour b in list.ToArray()) b.OnStateExit(this, info, 0);
            }
        }

        void EnterState(string to)
        {
            state = to;
            stateStartedAt = Now;
            fired.Clear();
            List<StateMachineBehaviour> list;
            if (controller != null && controller.behaviours.TryGetValue(to, out list))
            {
                AnimatorStateInfo info = Info();
                foreach (StateMachineBehaviour b in list.ToArray()) b.OnStateEnter(this, info, 0);
            }
        }

        // Events of the current state that have come due and not fired since it was entered.
        void FireEvents()
        {
            if (controller == null || state == null || speed <= 0f) return;
            foreach (AnimatorEvent e in controller.events.ToArray())
            {
                if (e.state != state || fired.Contains(e) || (Now - stateStartedAt) * speed < e.seconds) continue;
                fired.Add(e);
                GameObject receiver = e.receiver != null ? e.receiver : gameObject;
                if (receiver != null) receiver.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Timed exits that have come due, one after another.
        void Advance()
        {
            if (controller == null || speed <= 0f) return;
            KeyValuePair<float, string> exit;
            int guard = 0;
            while (state != null && controller.exits.TryGetValue(state, out exit) && (Now - stateStartedAt) * speed >= exit.Key && guard++ < 16)
            {
                float dueAt = stateStartedAt + exit.Key / speed;
                ChangeState(exit.Value);
                stateStartedAt = dueAt;
            }
        }
    }
}
