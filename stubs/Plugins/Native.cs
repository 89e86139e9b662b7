// Stand-in for the native parts of the Android Native / Mobile Native Popups and iOS Native
// plugins: message popups, the rating popup and review prompt, store links, device and settings.
// Popups and links are written to the log; the host or a test answers the rating popup.
using System;
using UnityEngine;

public enum AndroidDialogTheme { Holo }

public class AndroidMessage {
    public static AndroidMessage Create(string title, string message, AndroidDialogTheme theme) {
        Debug.Log("AndroidMessage: " + title + ": " + message);
        return new AndroidMessage();
    }
}

public class IOSMessage {
    public static IOSMessage Create(string title, string message) {
        Debug.Log("IOSMessage: " + title + ": " + message);
        return new IOSMessage();
    }
}

public static class MNAndroidNative {
    /// <summary>Host-facing: the last store page asked for (null when none).</summary>
    public static string LastUrl { get; private set; }
    static MNAndroidNative() { EngineHost.Resetting += () => LastUrl = null; }

    public static void RedirectStoreRatingPage(string url) {
        LastUrl = url;
        Debug.Log("MNAndroidNative: open store page " + url);
    }
}

/// <summary>The iOS 10.3+ system review prompt.</summary>
public static class SKStoreReviewController {
    /// <summary>Host-facing: how many times the prompt was asked for.</summary>
    public static int Requests { get; private set; }
    static SKStoreReviewController() { EngineHost.Resetting += () => Requests = 0; }

    public static void RequestReview() {
        Requests++;
        Debug.Log("SKStoreReviewController: review requested");
    }
}

public enum IOSDialogResult { RATED, REMIND, DECLINED }

public class IOSRateUsPopUp {
    /// <summary>Host-facing: the popup last created and not answered yet (null when none).</summary>
    public static IOSRateUsPopUp Last { get; private set; }
    static IOSRateUsPopUp() { EngineHost.Resetting += () => Last = null; }

    public event Action<IOSDialogResult> OnComplete;

    public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined) {
        Debug.Log("IOSRateUsPopUp: " + title + ": " + message + " [" + rate + " | " + remind + " | " + declined + "]");
        return Last = new IOSRateUsPopUp();
    }

    /// <summary>Host-facing: the user taps a button; the popup closes and raises OnComplete.</summary>
    public void Answer(IOSDialogResult result) {
        if (Last == this) Last = null;
        OnComplete?.Invoke(result);
    }
}

public class ISN_Device {
    static ISN_Device current;
    static ISN_Device() { EngineHost.Resetting += () => current = null; }
    public static ISN_Device CurrentDevice { get { return current ?? (current = new ISN_Device()); } }

    /// <summary>The iOS version; the host may set another.</summary>
    public string SystemVersion = "12.0";
}

public class IOSNativeSettings {
    static IOSNativeSettings instance;
    static IOSNativeSettings() { EngineHost.Resetting += () => instance = null; }
    public static IOSNativeSettings Instance { get { return instance ?? (instance = new IOSNativeSettings()); } }

    public string AppleId = string.Empty;
}

namespace SA.IOSNative.System {
    public static class SharedApplication {
        /// <summary>Host-facing: the last URL opened (null when none).</summary>
        public static string LastUrl { get; private set; }
        static SharedApplication() { UnityEngine.EngineHost.Resetting += () => LastUrl = null; }

        public static void OpenUrl(string url) {
            LastUrl = url;
            UnityEngine.Debug.Log("SharedApplication: open " + url);
        }
    }
}
