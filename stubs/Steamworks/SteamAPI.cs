// Stand-in for Steamworks.NET's SteamAPI, DllCheck, Callback<T> and CallResult<T>, and for the Steam client
// itself: the client's state is a folder of files shared by the copies of the game on this machine (see Store).
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        private static bool s_running;

        /// <summary>True once Shutdown has run, until the next Init.</summary>
        public static bool IsShutdown { get; private set; }

        /// <summary>The client runs from Init to Shutdown: Init reads the settings and signs the user in on this machine.</summary>
        public static bool Init()
        {
            if (!s_running)
            {
                Store.Open();
                s_running = true;
                IsShutdown = false;
            }
            return true;
        }

        public static bool IsSteamRunning()
        {
            return s_running;
        }

        public static void Shutdown()
        {
            if (!s_running)
            {
                return;
            }
            SteamMatchmaking.LeaveAll();
            Dispatch.Clear();
            s_running = false;
            IsShutdown = true;
        }

        /// <summary>Looks at the shared folder for what other copies sent, then delivers the queued callbacks and call results.</summary>
        public static void RunCallbacks()
        {
            if (!s_running)
            {
                return;
            }
            SteamNetworking.Poll();
            SteamFriends.Poll();
            Dispatch.Run();
        }
    }

    public static class DllCheck
    {
        public static bool Test()
        {
            return true;
        }
    }

    /// <summary>Queue of pending deliveries, drained on the caller's thread by SteamAPI.RunCallbacks.</summary>
    internal static class Dispatch
    {
        private static readonly Queue<Action> s_pending = new Queue<Action>();
        private static ulong s_lastCall;

        /// <summary>Queues a callback for every registered Callback&lt;T&gt;.</summary>
        internal static void Post<T>(T data)
        {
            s_pending.Enqueue(() => Callback<T>.Deliver(data));
        }

        /// <summary>Queues the result of a new asynchronous call and returns its handle.</summary>
        internal static SteamAPICall_t Result<T>(T result)
        {
            SteamAPICall_t call = new SteamAPICall_t { m_SteamAPICall = ++s_lastCall };
            s_pending.Enqueue(() => CallResult<T>.Deliver(call, result));
            return call;
        }

        /// <summary>Delivers what was queued before this call; what the handlers queue comes at the next run.</summary>
        internal static void Run()
        {
            for (int count = s_pending.Count; count > 0; count--)
            {
                s_pending.Dequeue()();
            }
        }

        internal static void Clear()
        {
            s_pending.Clear();
        }
    }

    /// <summary>Registers a handler for an event that the client pushes; it stays registered from construction on.</summary>
    public sealed class Callback<T>
    {
        private static readonly List<Callback<T>> s_registered = new List<Callback<T>>();
        private readonly Action<T> m_func;

        public Callback(Action<T> func)
        {
            m_func = func;
            s_registered.Add(this);
        }

        internal static void Deliver(T data)
        {
            foreach (Callback<T> callback in s_registered.ToArray())
            {
                callback.m_func(data);
            }
        }
    }

    /// <summary>Waits for the result of one asynchronous call; Set again to wait for another call instead.</summary>
    public sealed class CallResult<T>
    {
        private static readonly List<CallResult<T>> s_active = new List<CallResult<T>>();
        private SteamAPICall_t m_call;
        private Action<T, bool> m_func;

        public void Set(SteamAPICall_t call, Action<T, bool> func)
        {
            m_call = call;
            m_func = func;
            if (!s_active.Contains(this))
            {
                s_active.Add(this);
            }
        }

        public bool IsActive()
        {
            return s_active.Contains(this);
        }

        internal static void Deliver(SteamAPICall_t call, T result)
        {
            foreach (CallResult<T> callResult in s_active.ToArray())
            {
                if (callResult.m_call.m_SteamAPICall == call.m_SteamAPICall)
                {
                    s_active.Remove(callResult);
                    callResult.m_func(result, false);
                }
            }
        }
    }
}
