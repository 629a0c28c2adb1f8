/*
 * Sends named events to Firebase Analytics and Facebook App Events, with at most one string
 * parameter. Each backend that is not ready yet gets the event in its own queue instead, and
 * Update empties each queue in order once that backend becomes ready, reading
 * GameManager.FirebaseOK and FB.IsInitialized.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using Facebook.Unity;

namespace Brasanix
{
    /// <summary>
    /// A Firebase event held until Firebase is ready; null parameters select the parameterless
    /// LogEvent overload.
    /// </summary>
    class FirebaseEvent
    {
        public string name;
        public Parameter[] parameters;

        public FirebaseEvent(string name, Parameter[] parameters)
        {
            this.name = name;
            this.parameters = parameters;
        }
    }
    #region Facebook Analytics
    /// <summary>
    /// The Facebook counterpart; a null dictionary means no parameters.
    /// </summary>
    class FacebookEvent
    {
        public string name;
        public Dictionary<string, object> parameters;
    
        public FacebookEvent(string name, Dictionary<string, object> parameters)
        {
            this.name = name;
            this.parameters = parameters;
        }
    }
    #endregion
    class Analytics : Singleton<Analytics>
    {
        /// <summary>
        /// Queues start with capacity 4 but have no bound.
        /// </summary>
        Queue<FirebaseEvent> firebaseEvents = new Queue<FirebaseEvent>(4);

        //Facebook Analytics
        Queue<FacebookEvent> facebookEvents = new Queue<FacebookEvent>(4);
        
        /// <summary>
        /// Firebase exceptions are logged and not rethrown, so the Facebook call still runs and
        /// callers are not interrupted.
        /// </summary>
        public void LogEvent(string name)
        {
            if (GameManager.FirebaseOK)
            {
                try
                {
                    FirebaseAnalytics.LogEvent(name);
                }
                catch (Exception e)
                {
                    Debug.LogError("Firebase analytics exception: " + e);
                }
            }
            else
                firebaseEvents.Enqueue(new FirebaseEvent(name, null));

            //Facebook Analytics
            if (FB.IsInitialized)
                 FB.LogAppEvent(name);
            else
                facebookEvents.Enqueue(new FacebookEvent(name, null));
        }

        /// <summary>
        /// The one parameter is built once as a Firebase Parameter array and once as a Facebook
        /// dictionary.
        /// </summary>
        public void LogEvent(string name, string paramName, string paramValue)
        {
            Parameter[] parameters = new Parameter[] { new Parameter(paramName, paramValue) };
            if (GameManager.FirebaseOK)
            {
                try
                {
                    FirebaseAnalytics.LogEvent(name, parameters);
                }
                catch (Exception e)
                {
                    Debug.LogError("Firebase analytics exception: " + e);
                }
            }
            else
                firebaseEvents.Enqueue(new FirebaseEvent(name, parameters));

            //Facebook Analytics
            var fbDic = new Dictionary<string, object> { {paramName, paramValue} };

            if (FB.IsInitialized)
                FB.LogAppEvent(name, 1, fbDic);
            else
                facebookEvents.Enqueue(new FacebookEvent(name, fbDic));
        }

        /// <summary>
        /// Runs each frame. An exception on one Firebase event is logged and the loop goes on; that
        /// event was already dequeued and is not retried.
        /// </summary>
        void Update()
        {
            if(GameManager.FirebaseOK)
            {
                while (firebaseEvents.Count > 0)
                {
                    var e = firebaseEvents.Dequeue();
                    try
                    {
                        if(e.parameters == null)
                            FirebaseAnalytics.LogEvent(e.name);
                        else
                            FirebaseAnalytics.LogEvent(e.name, e.parameters);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("Firebase analytics exception: " + ex);
                    }
                }
            }

            //Facebook Analytics
            if (FB.IsInitialized)
                while (facebookEvents.Count > 0)
                {
                    var e = facebookEvents.Dequeue();
                    // Facebook calls are not wrapped in try/catch, here or in LogEvent.
                    FB.LogAppEvent(e.name, 1, e.parameters);
                }
        }
    }
}
