// Stands in for Unity's Input System: an action reads the keys that the host holds in Input.held,
// by the last part of its binding paths ("<Keyboard>/a" reads a).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

public enum InputActionType { Value, Button, PassThrough }

public class InputAction
{
    internal static readonly List<InputAction> enabledActions = new();
    private readonly List<(string part, string path)> bindings = new();
    private readonly InputActionType type;
    private float value;

    public InputAction(string name = null, InputActionType type = default)
    {
        this.type = type;
    }

    public event Action<CallbackContext> started, performed, canceled;

    public void Enable()
    {
        if (!enabledActions.Contains(this)) enabledActions.Add(this);
    }

    public void Disable() => enabledActions.Remove(this);

    public void AddBinding(string path) => bindings.Add((null, path));
    public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

    internal static void Read()
    {
        foreach (InputAction action in enabledActions.ToList()) action.Change();
    }

    // From rest: started, then performed; a change: performed; back to rest: canceled, and for a
    // pass-through action performed with 0 first.
    private void Change()
    {
        float now = bindings.Where(b => Input.held.Contains(b.path.Substring(b.path.IndexOf('/') + 1))).Sum(b => b.part == "Negative" ? -1 : 1);
        if (now == value) return;
        CallbackContext context = new CallbackContext { value = now };
        if (value == 0) started?.Invoke(context);
        value = now;
        if (now != 0 || type == InputActionType.PassThrough) performed?.Invoke(context);
        if (now == 0) canceled?.Invoke(context);
    }

    public struct CompositeSyntax
    {
        private readonly InputAction action;

        internal CompositeSyntax(InputAction action) => this.action = action;

        public CompositeSyntax With(string name, string binding)
        {
            action.bindings.Add((name, binding));
            return this;
        }
    }

    public struct CallbackContext
    {
        internal float value;

        public TValue ReadValue<TValue>() where TValue : struct => (TValue)(object)value;
    }
}
