/*
 * Immediate-mode GUI built on UnityEngine.GUILayout. Each Control draws itself when Draw is
 * called, and containers such as Panel and TabControl call Draw on their children, so the whole
 * tree is redrawn on every OnGUI pass. Text and option sources are often Func delegates evaluated
 * on each draw, which keeps labels current without rebuilding controls. Window is the
 * MonoBehaviour at the root: it scales the GUI matrix to a reference screen height, allows
 * resizing from the bottom-right corner and dragging by the top strip, and draws its Panel inside
 * GUI.Window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GUIControls {
  /// <summary>
  /// Base class whose Draw does nothing, so it can serve as an empty placeholder.
  /// </summary>
  public class Control {
    public Control() {}

    public virtual void Draw() {
    }
  }

  public class Panel : Control {
    List<Control> _controls = new List<Control>();
    Vector2 _scrollPosition = Vector2.zero;

    public Panel() {}
    public Panel(IEnumerable<Control> controls) {
      _controls.AddRange(controls);
    }

    public List<Control> controls {
      get {
        return _controls;
      }
    }

    public override void Draw() {
      // The scroll position is kept in a field because immediate-mode GUI holds no state between
      // passes.
      _scrollPosition = GUILayout.BeginScrollView(_scrollPosition);
      foreach (var control in _controls) {
        control.Draw();
      }
      GUILayout.EndScrollView();
    }
  }

  public class Space : Control {
    float _height;

    public Space(float height) {
      _height = height;
    }

    public Space(): this(20f) {}

    public float height {
      get {
        return _height;
      }
      set {
        _height = value;
      }
    }

    public override void Draw() {
      GUILayout.Space(_height);
    }
  }

  public class Label : Control {
    Func<string> _label;

    /// <summary>
    /// Wraps the fixed string in a lambda so that both constructors share one drawing path.
    /// </summary>
    public Label(string label) : this(() => label) {
    }

    public Label(Func<string> label) {
      _label = label;
    }

    public override void Draw() {
      GUILayout.Label(_label());
    }
  }

  public class LabelField : Control {
    string _label;
    Func<string> _label2;

    public LabelField(string label, string label2) : this(label, () => label2) {
    }

    public LabelField(string label, Func<String> label2) {
      _label = label;
      _label2 = label2;
    }

    public override void Draw() {
      GUILayout.BeginHorizontal();
      GUILayout.Label(_label);
      GUILayout.Label(_label2());
      GUILayout.EndHorizontal();
    }
  }

  public class Button : Control {
    Func<string> _text;
    Action _callback;

    public Button(string text, Action callback) : this(() => text, callback) {
    }

    public Button(Func<string> text, Action callback) {
      _text = text;
      _callback = callback;
    }

    public override void Draw() {
      // GUILayout.Button returns true on the pass in which the click happened, so the callback
      // runs inside OnGUI.
      if (GUILayout.Button(_text())) {
        _callback();
      }
    }
  }

  public class ListBox : Control {
    string _label;
    Action<ListBoxOption> _callback;
    Func<ListBoxOption[]> _options;
    GUILayoutOption[] _buttonOptions;

    public ListBox(string label, Func<ListBoxOption[]> options, Action<ListBoxOption> callback) {
      _label = label;
      _callback = callback;
      _options = options;
    }

    public ListBox(string label, ListBoxOption[] options, Action<ListBoxOption> callback) : this(label, () => options, callback) {
    }

    public ListBox(Func<ListBoxOption[]> options, Action<ListBoxOption> callback) : this(null, options, callback) {
    }

    public ListBox(ListBoxOption[] options, Action<ListBoxOption> callback) : this(() => options, callback) {
    }

    public override void Draw() {
      GUILayout.BeginHorizontal();
      // The label is drawn only when it is non-empty. Buttons are laid out in one row, one per
      // option, and a click passes the option itself to the callback.
      if (!String.IsNullOrEmpty(_label)) {
        GUILayout.Label(_label);
      }
      foreach (var option in _options()) {
        if (GUILayout.Button(option.name)) {
          _callback(option);
        }
      }
      GUILayout.EndHorizontal();
    }
  }

  public class ListBoxOption {
    string _name;
    object _value;

    public ListBoxOption(string name, object value = null) {
      _name = name;
      _value = value;
    }

    public string name {
      get {
        return _name;
      }
    }

    public object value {
      get {
        return _value;
      }
    }
  }

  public class ScrollListBox : Control {
    string _label;
    Action<ListBoxOption> _callback;
    Func<ListBoxOption[]> _options;
    GUILayoutOption[] _scrollViewOptions;
    Vector2 _scrollPosition = Vector2.zero;

    public ScrollListBox(string label, Func<ListBoxOption[]> options, Action<ListBoxOption> callback) {
      _label = label;
      _callback = callback;
      _options = options;
    }

    public ScrollListBox(string label, ListBoxOption[] options, Action<ListBoxOption> callback) : this(label, () => options, callback) {
    }

    public ScrollListBox(Func<ListBoxOption[]> options, Action<ListBoxOption> callback) : this(null, options, callback) {
    }

    public ScrollListBox(ListBoxOption[] options, Action<ListBoxOption> callback) : this(() => options, callback) {
    }

    public GUILayoutOption[] scrollViewOptions {
      get {
        return _scrollViewOptions;
      }
      set {
        _scrollViewOptions = value;
      }
    }

    public override void Draw() {
      GUILayout.BeginHorizontal();
      GUILayout.Label(_label);
      GUILayout.BeginVertical();
      // Passes an empty option array when no options are set.
      _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, _scrollViewOptions ?? new GUILayoutOption[]{});
      foreach (var option in _options()) {
        if (GUILayout.Button(option.name)) {
          _callback(option);
        }
      }
      GUILayout.EndScrollView();
      GUILayout.EndVertical();
      GUILayout.EndHorizontal();
    }
  }

  public class Toggle : Control {
    string _label;
    Func<bool> _getter;
    Action<bool> _setter;

    public Toggle(string label, Func<bool> getter, Action<bool> setter) {
      _label = label;
      _getter = getter;
      _setter = setter;
    }

    public override void Draw() {
      // The setter runs on every draw with the current toggle state, whether or not that state
      // changed.
      _setter(GUILayout.Toggle(_getter(), _label));
    }
  }

  public class TabControl : Control {
    TabPage[] _tabPages;
    int _selectedIndex = -1;

    public TabControl(TabPage[] tabPages) {
      _tabPages = tabPages;
      // Goes through the setter, so an empty page array leaves the index at -1.
      selectedIndex = 0;
    }

    public int selectedIndex {
      get {
        return _selectedIndex;
      }
      set {
        // ElementAtOrDefault yields null for an out-of-range index or a null entry. Either case
        // stores -1, so Draw shows no page.
        var page = _tabPages.ElementAtOrDefault(value);
        if (page != null)
          _selectedIndex = value;
        else
          _selectedIndex = -1;
      }
    }

    public override void Draw() {
      var originalColor = GUI.backgroundColor;
      GUILayout.BeginHorizontal();
      for (var i = 0; i < _tabPages.Length; i++) {
        var text = _tabPages[i].text;
        // The selected tab keeps the original background colour and the others are drawn black;
        // the colour is restored after the row.
        if (i == _selectedIndex) {
          GUI.backgroundColor = originalColor;
        } else {
          GUI.backgroundColor = Color.black;
        }
        if (GUILayout.Button(text)) {
          // Changing the index here lets the newly chosen page draw in the same pass.
          _selectedIndex = i;
        }
      }
      GUILayout.EndHorizontal();
      GUI.backgroundColor = originalColor;

      var selected = _tabPages.ElementAtOrDefault(_selectedIndex);
      if (selected != null) {
        selected.control.Draw();
      }
    }
  }

  public class TabPage {
    string _text;
    Control _control;

    public TabPage(string text, Control control) {
      _text = text;
      _control = control;
    }

    public string text {
      get {
        return _text;
      }
    }

    public Control control {
      get {
        return _control;
      }
    }
  }

  public class Window : MonoBehaviour {
    Rect _rect;
    Panel _panel = new Panel();
    Vector2 _resizingClickPos = Vector2.zero;
    bool _resizing = false;

    public string title = string.Empty;
    public float width = 320f;
    public float height = 320f;
    public float screenHeight = 640f;
    public bool visible = true;

    public List<Control> controls {
      get {
        return _panel.controls;
      }
    }

    /// <summary>
    /// Ratio of the real screen height to the reference height. For example, 1080 over 640 gives
    /// 1.6875, so GUI units are enlarged by that factor.
    /// </summary>
    public float scale {
      get {
        return Screen.height / screenHeight;
      }
    }

    public Rect rect {
      get {
        return _rect;
      }
    }

    void Start() {
      _rect.width = width;
      _rect.height = height;
      // Centres the window in scaled GUI units. A 1920-wide screen at scale 1.6875 is about 1137.8
      // units wide, so x ≈ (1137.8 − 320) / 2 ≈ 408.9.
      _rect.x = ((Screen.width / scale) - _rect.width) / 2;
      _rect.y = ((Screen.height / scale) - _rect.height) / 2;
    }

    void Update() {
      // Input.mousePosition has its origin at the bottom left and the GUI at the top left, so y is
      // flipped before dividing by scale into GUI units.
      var mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) * (1f / scale);
      if (Input.GetMouseButtonDown(0)) {
        _resizingClickPos.x = mousePos.x - _rect.xMax;
        _resizingClickPos.y = mousePos.y - _rect.yMax;
        // Resizing starts only for a press within 20 units of the bottom-right corner on both
        // axes. The offset is kept so the corner does not jump to the cursor.
        if (Mathf.Abs(_resizingClickPos.x) <= 20 && Mathf.Abs(_resizingClickPos.y) <= 20) {
          _resizing = true;
        }
      } else if (!Input.GetMouseButton(0)) {
        _resizing = false;
      }
      if (_resizing) {
        _rect.width = mousePos.x - _rect.x - _resizingClickPos.x;
        _rect.height = mousePos.y - _rect.y - _resizingClickPos.y;
      }
    }

    void OnGUI() {
      // Applied before drawing so that every window coordinate is in scaled units, matching the
      // mouse maths in Update.
      GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * scale);
      if (visible) {
        DrawWindow();
      }
    }

    void DrawWindow() {
      // Enforces a 100-unit minimum size, overriding any smaller size left by a resize.
      _rect.width = Mathf.Max(_rect.width, 100);
      _rect.height = Mathf.Max(_rect.height, 100);
      _rect = GUI.Window(0, _rect, id => {
        // Close button in the top-right corner, 5 units from the edges; clicking it only hides the
        // window.
        if (GUI.Button(new Rect(_rect.width - 35 - 5, 5, 35, 25), "x")) {
          visible = false;
        }
        // Only the top 20 units act as a drag handle. GUI.Window returns the moved rect, which is
        // stored back into _rect.
        GUI.DragWindow(new Rect(0, 0, _rect.width, 20));
        GUILayout.Space(10);
        _panel.Draw();
      }, title);
    }
  }
}
