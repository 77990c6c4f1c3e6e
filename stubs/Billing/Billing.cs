// Stand-in for the billing SDK behind the native library sfunityoffline: answers every payment unpaid (result 1) through the game's result callback, unless a test's own call sets AnswerPaid; once initialised, answers the game's MggameOnResult with its price levels.
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public static class Billing
{
    /// <summary>
    /// False: every payment answers unpaid. Only a test sets it to true, after Engine.Boot or
    /// Engine.Reset, which set it back to false.
    /// </summary>
    public static bool AnswerPaid;

    /// <summary>The pay id of the last payment the billing SDK was asked for, or null.</summary>
    public static string LastPayId { get; private set; }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void ContextHandler(IntPtr context);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void ExitWithUIHandler(IntPtr context,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string gameObject,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string method);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void PayHandler(IntPtr context,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string id,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string gameObject,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string method);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void SetPaidHandler(IntPtr context,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string id);

    [DllImport("sfunityoffline")]
    private static extern void sf_stub_bind(IntPtr onInit, IntPtr onExit, IntPtr onExitWithUI, IntPtr pay, IntPtr setPaid);

    // Held here so the collector keeps them while the native library points at them.
    private static ContextHandler _onInit;
    private static ContextHandler _onExit;
    private static ExitWithUIHandler _onExitWithUI;
    private static PayHandler _pay;
    private static SetPaidHandler _setPaid;

    static Billing()
    {
        Engine.OnReset += () =>
        {
            AnswerPaid = false;
            LastPayId = null;
        };
    }

    /// <summary>
    /// Binds the native entry points to the handlers below. Called when the game takes the
    /// activity's raw object, which every native call passes as its context.
    /// </summary>
    internal static void EnsureBound()
    {
        if (_pay != null)
        {
            return;
        }
        _onInit = OnInit;
        _onExit = OnExit;
        _onExitWithUI = OnExitWithUI;
        _pay = Pay;
        _setPaid = SetPaid;
        sf_stub_bind(Marshal.GetFunctionPointerForDelegate(_onInit),
            Marshal.GetFunctionPointerForDelegate(_onExit),
            Marshal.GetFunctionPointerForDelegate(_onExitWithUI),
            Marshal.GetFunctionPointerForDelegate(_pay),
            Marshal.GetFunctionPointerForDelegate(_setPaid));
    }

    /// <summary>The SDK's start sends its price-level configuration, as it does when asked mggameGetConfig.</summary>
    private static void OnInit(IntPtr context)
    {
        SendConfig();
    }

    /// <summary>
    /// Answers the game's SDKManager.MggameOnResult with the SDK's price-level configuration, the
    /// file PriceLevels.txt beside this one (its lines that don't start with '#').
    /// </summary>
    internal static void SendConfig()
    {
        using (StreamReader reader = new StreamReader(typeof(Billing).Assembly.GetManifestResourceStream("PriceLevels.txt")))
        {
            string[] lines = reader.ReadToEnd().Split('\n');
            NativeBridge.UnitySendMessage("SDKManager", "MggameOnResult", string.Concat(Array.FindAll(lines, l => !l.StartsWith("#"))).Trim());
        }
    }

    /// <summary>The SDK's exit without its own dialog ends the app.</summary>
    private static void OnExit(IntPtr context)
    {
        Application.Quit();
    }

    /// <summary>The SDK's exit dialog: the player confirms, the answer goes to the given method, and the app ends.</summary>
    private static void OnExitWithUI(IntPtr context, string gameObject, string method)
    {
        NativeBridge.UnitySendMessage(gameObject, method, "{\"result\":\"0\"}");
        NativeBridge.Later(Application.Quit);
    }

    /// <summary>
    /// Answers on a later frame with {"result":"1"} (unpaid), or {"result":"0"} (paid) when a
    /// test set AnswerPaid.
    /// </summary>
    private static void Pay(IntPtr context, string id, string gameObject, string method)
    {
        LastPayId = id;
        string result = AnswerPaid ? "0" : "1";
        NativeBridge.UnitySendMessage(gameObject, method, "{\"result\":\"" + result + "\"}");
    }

    /// <summary>Has no effect on the answer of a payment.</summary>
    private static void SetPaid(IntPtr context, string id)
    {
    }
}
