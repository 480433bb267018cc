// Stand-in for Unity's UI (UnityEngine.UI): a Graphic's enabled flag, a Text's string, a RawImage's
// uvRect and colour, a Button's interactable flag and its onClick listeners. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { }

	public class Text : Graphic
	{
		public string text = "";
	}

	public class RawImage : Graphic
	{
		public Rect uvRect = new Rect(0, 0, 1, 1);
		public Color color = Color.white;
	}

	public class Button : Component
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<Action> m_listeners = new List<Action>();
			public void AddListener(Action call) { m_listeners.Add(call); }
			public void Invoke() { foreach (Action call in m_listeners) call(); }
		}
	}
}
