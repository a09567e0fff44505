// Stand-in for Unity UI (UnityEngine.UI and its UIBehaviour): graphics that hold a colour and draw
// nothing, and a Button that tracks its selection state. Only the members that src/, the example
// and the tests call.
namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }
}

namespace UnityEngine.UI {
    public class Graphic : EventSystems.UIBehaviour {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Text : Graphic {
        public virtual string text { get; set; }
    }

    public class Image : Graphic { }

    public struct ColorBlock {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
    }

    public class Selectable : EventSystems.UIBehaviour {
        public enum Transition { None, ColorTint }
        protected enum SelectionState { Normal, Pressed, Disabled }

        private bool m_interactable = true;
        private bool m_pointerDown;

        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; }

        public bool interactable {
            get => m_interactable;
            set { m_interactable = value; DoStateTransition(currentSelectionState, false); }
        }

        protected SelectionState currentSelectionState =>
            !m_interactable ? SelectionState.Disabled : m_pointerDown ? SelectionState.Pressed : SelectionState.Normal;

        protected override void OnEnable() {
            base.OnEnable();
            DoStateTransition(currentSelectionState, true);
        }

        /// <summary>As the event system calls it when a pointer goes down on the button.</summary>
        public virtual void OnPointerDown() {
            m_pointerDown = true;
            DoStateTransition(currentSelectionState, false);
        }

        /// <summary>As the event system calls it when the pointer is released.</summary>
        public virtual void OnPointerUp() {
            m_pointerDown = false;
            DoStateTransition(currentSelectionState, false);
        }

        /// <summary>Would tint or swap the target graphic; the stand-in draws nothing.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
    }

    public class Button : Selectable { }
}
