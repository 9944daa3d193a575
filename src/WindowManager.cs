/*
 * Runs one modal message window built on the "GUI_MsgScreenSmall" child, which has a text and up
 * to two buttons. Every public ShowWindow overload funnels into the private one, which sets the
 * texts, shows only the buttons in use, stores the callbacks, switches the pad to UI mode and
 * records the open time. While the window is enabled, Update calls WindowControl, which turns a
 * released OK or Back press into a response, callbacks and a sound. The window stays open until
 * HideWindow is called; callers either close it from a callback or poll GetLastWindowResponse.
 */
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    /// <summary>
    /// These callback types are invoked from WindowControl: accept on OK release, cancel on Back
    /// release, update on every frame after the open delay.
    /// </summary>
    public delegate void OnAcceptCB();
    public delegate void OnCancelCB();
    public delegate void OnUpdateCB();
    /// <summary>
    /// Big and small only change the windowType; both are drawn with the same small screen objects.
    /// </summary>
    public enum windowBackground { big, small };
    public enum WindowResponse { None, Ok, Cancel };

    private GameObject m_msgScreenSmall;
    private MenuText m_msgScreenSmallText;
    private GameObject m_msgScreenSmallButtonA;
    private MenuText m_msgScreenSmallButtonAText;
    private GameObject m_msgScreenSmallButtonB;
    private MenuText m_msgScreenSmallButtonBText;

    public AudioClip GenericAcceptSound;
    public AudioClip GenericCancelSound;

    /// <summary>
    /// max means no window is shown; HideWindow sets it back after closing.
    /// </summary>
    private enum windowType {
        msgWindowSmallNoButtons,
        msgWindowBig1Button,
        msgWindowSmall1Button,
        msgWindowBig2Button,
        msgWindowSmall2Button,
        max
        };
    windowType m_currentWindowType = windowType.max;

    OnAcceptCB OnAcceptDelegate;
    OnCancelCB OnCancelDelegate;
    OnUpdateCB OnUpdateDelegate;
    /// <summary>
    /// Each flag is false only while the matching delegate was given to the last shown window;
    /// WindowControl checks these flags rather than the delegates.
    /// </summary>
    bool swAcceptDelegateVoid = true;
    bool swCancelDelegateVoid = true;
    bool swUpdateDelegateVoid = true;

    /// <summary>
    /// True while a window is shown; the private ShowWindow ignores new requests while it is set.
    /// </summary>
    public bool swWindowEnable;
    private Pad pad;
    /// <summary>
    /// Pad mode in effect before the window opened, restored by HideWindow.
    /// </summary>
    private int prevPadMode;
    /// <summary>
    /// Uses real time, which keeps running when the game is paused through the time scale.
    /// </summary>
    private float timeShowWindow = 0;
    /// <summary>
    /// Keeps the last answer until CleanWindowResponse, so a new window can still report the
    /// previous window's response.
    /// </summary>
    private WindowResponse lastResponse = WindowResponse.None;

    private string wTitle = "Put Window Tittle Here";
    private string wText = "Put Window Content Here\nPut Window Content Here\nPut Window Content Here\nPut Window Content Here\nPut Window Content Here";
    private string wOkText = "Ok text";
    private string wCancelText = "Cancel text";

    void Awake()
    {
        lastResponse = WindowResponse.None;
        // Needs the hierarchy MessageWindows/GUI_MsgScreenSmall with MsgText, MsgButton(A)/Text
        // and MsgButton(B)/Text; Awake fills these before any Start in the scene can show a
        // window.
        GameObject temp = transform.Find("MessageWindows").gameObject;
        {
            temp = transform.Find("MessageWindows").gameObject;
            m_msgScreenSmall = temp.transform.Find("GUI_MsgScreenSmall").gameObject;
            temp = m_msgScreenSmall.transform.Find("MsgText").gameObject;
            m_msgScreenSmallText = temp.GetComponent<MenuText>();
            m_msgScreenSmallButtonA = m_msgScreenSmall.transform.Find("MsgButton(A)").gameObject;
            temp = m_msgScreenSmallButtonA.transform.Find("Text").gameObject;
            m_msgScreenSmallButtonAText = temp.GetComponent<MenuText>();
            m_msgScreenSmallButtonB = m_msgScreenSmall.transform.Find("MsgButton(B)").gameObject;
            temp = m_msgScreenSmallButtonB.transform.Find("Text").gameObject;
            m_msgScreenSmallButtonBText = temp.GetComponent<MenuText>();
        }
    }

    void Start()
    {
        // The pad comes from the DataManager on the same object; if it is not ready yet, Update
        // retries each frame.
        pad = GetComponent<DataManager>().GetPad();
    }

    void Update()
    {
        if (pad == null)
        {
            pad = GetComponent<DataManager>().GetPad();
        }

        if (IsWindowEnabled())
        {
            WindowControl();
        }

    }
    /// <summary>
    /// Latches: a press sets the flag and the action fires on the first frame the button is up
    /// again, so holding a button triggers one response, not one per frame.
    /// </summary>
    private bool swOK = false;
    private bool swCancel = false;


    private void WindowControl()
    {
        SaveDataManager saveManager = GetComponent<SaveDataManager>();
        // Ignores input and skips the update callback for 0.125 s after opening; opened at 10.000
        // s, nothing is read before 10.125 s.
        if (Time.realtimeSinceStartup - timeShowWindow < 0.125f)
        {
            return;
        }

        if (!swUpdateDelegateVoid)
        {
            OnUpdateDelegate();
        }

        // A window without buttons never accepts OK, so only HideWindow can close it.
        if ((pad.GetUIOk() || false) && m_currentWindowType != windowType.msgWindowSmallNoButtons)
        {
            swOK = true;
        }

        // Example: OK down in frames 1 to 3 sets swOK; in frame 4 it is up, so Ok is recorded, the
        // callback runs once and the latch clears.
        if (swOK && !(pad.GetUIOk() || false))
        {
            lastResponse = WindowResponse.Ok;
            // Unity's bool conversion treats a missing or destroyed SaveDataManager as false.
            if (saveManager)
            {
                saveManager.CloseCurrentMessageDialog();
            }
            if (!swAcceptDelegateVoid)
            {
                OnAcceptDelegate();
            }
            pad.ResetInputAxes();
            PlayAcceptSound();
            swOK = false;
        }

        // Back counts only on two-button window types; one-button windows ignore it.
        if (pad.GetUIBack() || false)
        {
            if (m_currentWindowType == windowType.msgWindowBig2Button || m_currentWindowType == windowType.msgWindowSmall2Button)
            {
                swCancel = true;
            }
        }

        // Unlike accept, cancel does not reset the input axes.
        if (swCancel && !(pad.GetUIBack() || false))
        {
            lastResponse = WindowResponse.Cancel;
            if (saveManager)
            {
                saveManager.CloseCurrentMessageDialog();
            }
            if (!swCancelDelegateVoid)
            {
                OnCancelDelegate();
            }
            PlayCancelSound();
            swCancel = false;
        }
    }

    public WindowResponse GetLastWindowResponse()
    {
        return lastResponse;
    }

    public void CleanWindowResponse()
    {
        lastResponse = WindowResponse.None;
    }

    /// <summary>
    /// Goes through the four-string overload with empty button texts.
    /// </summary>
    public void ShowWindow(string windowTitle, string windowText)
    {
        ShowWindow(windowTitle, windowText, string.Empty, string.Empty);
    }

    /// <summary>
    /// Both buttons are hidden, and WindowControl ignores OK and Back for this type.
    /// </summary>
    public void ShowNoButtonsWindow(string wText)
    {
        ShowWindow(wText, windowType.msgWindowSmallNoButtons, null, string.Empty, null, string.Empty, null);
    }

    /// <summary>
    /// One-button window whose button shows the localized accept label.
    /// </summary>
    public void ShowWindow(string wText, windowBackground bkType)
    {
        string wOkText = Language.Get("BUTTONBAR_ACCEPT");
        windowType _wType;
        if (bkType == windowBackground.big)
            _wType = windowType.msgWindowBig1Button;
        else
            _wType = windowType.msgWindowSmall1Button;

        ShowWindow(wText, _wType, null, wOkText, null, string.Empty, null);
    }
    public void ShowWindow(string wText, windowBackground bkType, OnAcceptCB OnAcceptCallback, string _wOkText)
    {
        windowType _wType;
        if (bkType == windowBackground.big)
            _wType = windowType.msgWindowBig1Button;
        else
            _wType = windowType.msgWindowSmall1Button;

        ShowWindow(wText, _wType, OnAcceptCallback, _wOkText, null, string.Empty, null);
    }
    /// <summary>
    /// Always picks a two-button type; an empty cancel text later hides button B but keeps that
    /// type.
    /// </summary>
    public void ShowWindow(string wText, windowBackground bkType, OnAcceptCB OnAcceptCallback, string _wOkText, OnCancelCB OnCancelCallback, string _wCancelText)
    {
        windowType _wType;
        if (bkType == windowBackground.big)
            _wType = windowType.msgWindowBig2Button;
        else
            _wType = windowType.msgWindowSmall2Button;

        ShowWindow(wText, _wType, OnAcceptCallback, _wOkText, OnCancelCallback, _wCancelText, null);
    }
    /// <summary>
    /// Picks the button count from the cancel text: "" gives one button, "No" gives two.
    /// </summary>
    public void ShowWindow(string wText, windowBackground bkType, OnAcceptCB OnAcceptCallback, string _wOkText, OnCancelCB OnCancelCallback, string _wCancelText, OnUpdateCB OnUpdateCallback)
    {
        windowType _wType;
        if (bkType == windowBackground.big)
        {
            if (_wCancelText.Length > 0)
                _wType = windowType.msgWindowBig2Button;
            else
                _wType = windowType.msgWindowBig1Button;
        }
        else
        {
            if (_wCancelText.Length > 0)
                _wType = windowType.msgWindowSmall2Button;
            else
                _wType = windowType.msgWindowSmall1Button;
        }

        ShowWindow(wText, _wType, OnAcceptCallback, _wOkText, OnCancelCallback, _wCancelText, OnUpdateCallback);
    }

    /// <summary>
    /// Activates or hides the hierarchy and, on activation, reapplies each PlatformDependent's
    /// visibility, as in TrophyDemoScreen.
    /// </summary>
    private void SetActivate(GameObject obj, bool activate)
    {
        obj.SetActiveRecursively(activate);
        if (activate)
        {
            if (obj.GetComponent<PlatformDependent>() != null)
            {
                obj.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
            }
            PlatformDependent[] childs = obj.GetComponentsInChildren<PlatformDependent>();
            foreach (PlatformDependent child in childs)
            {
                child.ApplyPlatformDependentVisibility();
            }
        }
    }
    private void ShowWindow(string wText, windowType wType, OnAcceptCB OnAcceptCallback, string _wOkText, OnCancelCB OnCancelCallback, string _wCancelText, OnUpdateCB OnUpdateCallback)
    {
        // A second request while a window is open is dropped, not queued; callbacks and pad mode
        // stay as they were.
        if (swWindowEnable == true)
            return;

        {
            // Activating the screen turns on both buttons, so each case then hides the buttons it
            // does not use.
            switch (wType)
            {
                case windowType.msgWindowSmallNoButtons:
                    SetActivate(m_msgScreenSmall, true);
                    m_msgScreenSmallText.AssignText(wText);
                    SetActivate(m_msgScreenSmallButtonA, false);
                    SetActivate(m_msgScreenSmallButtonB, false);
                    swWindowEnable = true;
                    break;
                case windowType.msgWindowBig1Button:
                case windowType.msgWindowSmall1Button:
                    SetActivate(m_msgScreenSmall, true);
                    m_msgScreenSmallText.AssignText(wText);
                    SetActivate(m_msgScreenSmallButtonB, false);
                    m_msgScreenSmallButtonAText.AssignText(_wOkText);
                    swWindowEnable = true;
                    break;
                case windowType.msgWindowBig2Button:
                case windowType.msgWindowSmall2Button:
                    SetActivate(m_msgScreenSmall, true);
                    m_msgScreenSmallText.AssignText(wText);
                    m_msgScreenSmallButtonAText.AssignText(_wOkText);
                    m_msgScreenSmallButtonBText.AssignText(_wCancelText);
                    // Button B is hidden and the cancel callback dropped, but the type stays
                    // two-button, so Back still records Cancel without a callback.
                    if (_wCancelText.Length == 0)
                    {
                        swCancel = false;
                        SetActivate(m_msgScreenSmallButtonB, false);
                        // Assigns the parameter, which the callback setup below reads.
                        OnCancelCallback = null;
                    }
                    swWindowEnable = true;
                    break;
            }
        }

        if (swWindowEnable)
        {
            if (OnAcceptCallback != null)
            {
                OnAcceptDelegate = new OnAcceptCB(OnAcceptCallback);
                swAcceptDelegateVoid = false;
            }
            else
            {
                swAcceptDelegateVoid = true;
            }

            if (OnCancelCallback != null)
            {
                OnCancelDelegate = new OnCancelCB(OnCancelCallback);
                swCancelDelegateVoid = false;
            }
            else
            {
                swCancelDelegateVoid = true;
            }

            if (OnUpdateCallback != null)
            {
                OnUpdateDelegate = new OnUpdateCB(OnUpdateCallback);
                swUpdateDelegateVoid = false;
            }
            else
            {
                swUpdateDelegateVoid = true;
            }
            m_currentWindowType = wType;
            // Starts the 0.125 s input delay checked in WindowControl.
            timeShowWindow = Time.realtimeSinceStartup;
        }

        // Saved on every shown window so HideWindow can restore it.
        prevPadMode = pad.GetMode();
        pad.SetUIMode();
        // A no-button window leaves the input axes untouched.
        if (wType != windowType.msgWindowSmallNoButtons)
            pad.ResetInputAxes();

        // The accept sound also plays when a window opens.
        PlayAcceptSound();
    }


    /// <summary>
    /// Passing the null callbacks with six arguments selects the two-button overload, so an empty
    /// cancel text only hides button B.
    /// </summary>
    public void ShowWindow(string windowTitle, string windowText, string _wOkText, string _wCancelText)
    {
        {
            ShowWindow(windowText, windowBackground.small, null, _wOkText, null, _wCancelText);
        }
        // The title is stored here but not passed to the screen.
        wTitle = windowTitle;
        wText = windowText;
        wOkText = _wOkText;
        wCancelText = _wCancelText;

        // Already true when a window was shown; also set when the request was dropped.
        swWindowEnable = true;
    }

    public void HideWindow()
    {
        // All shown types close the same way; with no window shown, nothing is hidden and only the
        // pad mode below changes.
        switch (m_currentWindowType)
        {
            case windowType.msgWindowSmallNoButtons:
                swWindowEnable = false;
                m_msgScreenSmall.SetActiveRecursively(false);
                m_currentWindowType = windowType.max;
                break;
            case windowType.msgWindowBig1Button:
            case windowType.msgWindowSmall1Button:
                swWindowEnable = false;
                m_msgScreenSmall.SetActiveRecursively(false);
                m_currentWindowType = windowType.max;
                break;
            case windowType.msgWindowBig2Button:
            case windowType.msgWindowSmall2Button:
                swWindowEnable = false;
                m_msgScreenSmall.SetActiveRecursively(false);
                m_currentWindowType = windowType.max;
                break;
        }
        // Returns to game mode only if it was active before; a window opened from a menu leaves
        // the pad in UI mode.
        if (prevPadMode == Pad.GAMEMODE)
        {
            pad.SetGameMode();
        }
        else
        {
            pad.SetUIMode();
        }
    }

    public bool IsWindowEnabled()
    {
        return swWindowEnable;
    }


    /// <summary>
    /// Uses the AudioSource on this object; switching the clip cuts off a sound still playing.
    /// </summary>
    public void PlayAcceptSound()
    {
        audio.clip = GenericAcceptSound;
        audio.Play();
    }
    public void PlayCancelSound()
    {
        audio.clip = GenericCancelSound;
        audio.Play();
    }
    /// <summary>
    /// Replaces only the message text of the open window and leaves buttons, callbacks and state as
    /// they are.
    /// </summary>
    public void UpdateCurrentWindowText(string str)
    {
        {
            m_msgScreenSmallText.AssignText(str);
        }
    }
}
