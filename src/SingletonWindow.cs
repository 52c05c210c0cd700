/*
 * Window base. Open instantiates the view prefab only when no view exists, sets panel depth from
 * the layer, attaches a WindowHost and runs OnStart, then shows the view and calls OnActive(true).
 * Close hides the view and calls OnActive(false) without destroying it, so the next Open reuses
 * the view. If the view is destroyed, the host callback clears the view reference and the open
 * flag, then calls OnDestroy. The next Open then builds a fresh view and runs OnStart again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every window: one lazily made instance whose view, Resources/UI/&lt;Bundle&gt;.prefab, is
/// made at the first Open (then OnStart runs once) and made again after it was destroyed.
/// </summary>
public abstract class SingletonWindow<T> where T : SingletonWindow<T>, new()
{
    private static T _instance;

    private WindowDef.LayerType _layer;
    private GameObject _wnd;
    private bool _isOpened;

    protected SingletonWindow(WindowDef.LayerType layer)
    {
        _layer = layer;
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

    public abstract string Bundle { get; }

    public bool IsOpened
    {
        get { return _isOpened; }
    }

    protected GameObject Wnd
    {
        get { return _wnd; }
    }

    /// <summary>
    /// Does nothing while the window is open.
    /// </summary>
    public virtual void Open()
    {
        if (_isOpened)
        {
            return;
        }
        if (_wnd == null)
        {
            _wnd = Object.Instantiate(Resources.Load<GameObject>("UI/" + Bundle));
            Utils.SetNGUIPanelDepth(_wnd, (int)_layer);
            WindowHost host = _wnd.AddComponent<WindowHost>();
            host.onUpdate = OnUpdate;
            // A view destroyed while open reaches only OnDestroy. OnActive(false) is not called.
            host.onDestroy = delegate
            {
                _wnd = null;
                _isOpened = false;
                OnDestroy();
            };
            OnStart();
        }
        // The flag is set before OnActive, so code run from OnActive already sees the window as
        // open.
        _isOpened = true;
        _wnd.SetActive(true);
        OnActive(true);
    }

    public virtual void Close()
    {
        if (!_isOpened)
        {
            return;
        }
        _isOpened = false;
        _wnd.SetActive(false);
        OnActive(false);
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnActive(bool active)
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected GameObject Find(string path)
    {
        // The path is relative to the view root, and a missing node gives null. The view must
        // exist, so this works from OnStart on.
        Transform node = _wnd.transform.Find(path);
        return node == null ? null : node.gameObject;
    }

    protected TC Find<TC>(string path) where TC : Component
    {
        GameObject node = Find(path);
        return node == null ? null : node.GetComponent<TC>();
    }

    protected UIEventListener Register(GameObject go)
    {
        return UIEventListener.Get(go);
    }

    protected UIEventListener Register(string path)
    {
        return Register(Find(path));
    }

    /// <summary>
    /// Coroutines run on the view's host, so they need the view made and stop when it is hidden or
    /// destroyed.
    /// </summary>
    protected Coroutine StartCoroutine(IEnumerator routine)
    {
        return _wnd.GetComponent<WindowHost>().StartCoroutine(routine);
    }
}
