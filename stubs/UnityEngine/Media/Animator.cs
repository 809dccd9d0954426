// Stand-in for the Unity engine (UnityEngine.Animator, AnimatorStateInfo, StateMachineBehaviour, AnimationClip):
// no controller asset; the animator keeps the state it was told to play per layer and advances its time over
// simulated time (Update, Time.deltaTime * speed). A state lasts 1 s unless the host sets a length.
// Parameters (triggers, bools, ints) are stored; a trigger moves to a state only through a
// transition the host adds (AddTransition), as a controller asset would.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal string m_name;
		internal float m_time, m_length;

		public float normalizedTime { get { return m_length > 0f ? m_time / m_length : 0f; } }
		public bool IsName(string name) { return m_name == name; }
	}

	public class AnimationClip : Object {
	}

	// Called by the Animator it is added to (Animator.AddBehaviour) each time that animator enters a state.
	public abstract class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
	}

	public class Animator : Behaviour {
		struct Layer {
			public string state, next;
			public float time, nextTime, fadeLeft;
		}
		struct Param {
			public string name;
			public float value;
			public bool isTrigger;
		}
		struct Named {
			public string name, to;
			public float seconds;
		}

		float m_speed = 1f;
		List<Layer> m_layers = new List<Layer>();
		List<Param> m_params = new List<Param>();
		List<Named> m_lengths = new List<Named>();
		List<Named> m_transitions = new List<Named>();
		List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();

		public float speed { get { return m_speed; } set { m_speed = value; } }

		// Host-facing: how long a state lasts (default 1 s).
		public void SetStateLength(string stateName, float seconds) {
			int i = m_lengths.FindIndex(x => x.name == stateName);
			Named n = new Named { name = stateName, seconds = seconds };
			if (i < 0) m_lengths.Add(n); else m_lengths[i] = n;
		}
		// Host-facing: a set trigger plays toState (on the layer 0) and is consumed at the next Update.
		public void AddTransition(string trigger, string toState) {
			m_transitions.Add(new Named { name = trigger, to = toState });
		}
		public void AddBehaviour(StateMachineBehaviour behaviour) { m_behaviours.Add(behaviour); }
		public T GetBehaviour<T>() where T : StateMachineBehaviour {
			foreach (StateMachineBehaviour b in m_behaviours) if (b is T t) return t;
			return null;
		}

		float LengthOf(string state) {
			foreach (Named n in m_lengths) if (n.name == state) return n.seconds;
			return 1f;
		}
		Layer GetLayer(int layer) {
			while (m_layers.Count <= layer) m_layers.Add(new Layer { state = "" });
			return m_layers[layer];
		}
		void Enter(string state) {
			foreach (StateMachineBehaviour b in m_behaviours.ToArray()) b.OnStateMachineEnter(this, StringToHash(state));
		}

		// Negative infinity: restart only when another state is playing; otherwise start at that normalized time.
		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) {
			if (layer < 0) layer = 0;
			Layer l = GetLayer(layer);
			if (float.IsNegativeInfinity(normalizedTime) && l.state == stateName && l.next == null) return;
			if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = 0f;
			l.state = stateName;
			l.time = normalizedTime * LengthOf(stateName);
			l.next = null;
			m_layers[layer] = l;
			Enter(stateName);
		}
		// The current state goes on during the fade; the new one becomes current when it ends.
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) {
			Layer l = GetLayer(0);
			if (fixedTransitionDuration <= 0f || l.state == "") { Play(stateName, 0, 0f); return; }
			l.next = stateName;
			l.nextTime = 0f;
			l.fadeLeft = fixedTransitionDuration;
			m_layers[0] = l;
		}
		public bool IsInTransition(int layerIndex) {
			return layerIndex < m_layers.Count && m_layers[layerIndex].next != null;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			Layer l = GetLayer(layerIndex);
			return new AnimatorStateInfo { m_name = l.state, m_time = l.time, m_length = LengthOf(l.state) };
		}

		int FindParam(string name) { return m_params.FindIndex(p => p.name == name); }
		void SetParam(string name, float value, bool trigger) {
			int i = FindParam(name);
			Param p = new Param { name = name, value = value, isTrigger = trigger };
			if (i < 0) m_params.Add(p); else m_params[i] = p;
		}
		float GetParam(string name) {
			int i = FindParam(name);
			return i < 0 ? 0f : m_params[i].value;
		}
		public void SetTrigger(string name) { SetParam(name, 1f, true); }
		public void ResetTrigger(string name) { SetParam(name, 0f, true); }
		public void SetBool(string name, bool value) { SetParam(name, value ? 1f : 0f, false); }
		public bool GetBool(string name) { return GetParam(name) != 0f; }
		public void SetInteger(string name, int value) { SetParam(name, value, false); }
		public int GetInteger(string name) { return (int)GetParam(name); }

		// CRC-32 of the name, as a stable id for a state or parameter name.
		public static int StringToHash(string name) {
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? "")) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		void Update() {
			foreach (Named t in m_transitions.ToArray()) {
				int i = FindParam(t.name);
				if (i < 0 || !m_params[i].isTrigger || m_params[i].value == 0f) continue;
				ResetTrigger(t.name);
				Play(t.to, 0, 0f);
			}
			float dt = Time.deltaTime * m_speed;
			for (int i = 0; i < m_layers.Count; i++) {
				Layer l = m_layers[i];
				l.time += dt;
				if (l.next != null) {
					l.nextTime += dt;
					l.fadeLeft -= dt;
					if (l.fadeLeft <= 0f) {
						l.state = l.next;
						l.time = l.nextTime;
						l.next = null;
						m_layers[i] = l;
						Enter(l.state);
						continue;
					}
				}
				m_layers[i] = l;
			}
		}
	}
}
