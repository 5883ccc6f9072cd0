/*
 * Sets up Firebase Cloud Messaging once Firebase's dependency check reports Available, and lets
 * topic subscription through only after a registration token has arrived. OnInitialize overrides
 * the base hook and starts the asynchronous check. The check's continuation hooks OnTokenReceived
 * and OnMessageReceived. The token handler sets the shared _isFirebaseReady flag, which
 * SubscribeTopic and UnSubscribeTopic test before calling Firebase. Topic calls made before a
 * token arrives are dropped, not queued.
 */
using System;

using QUADABEX;

namespace FENNODEX
{
    public class FirebaseNotificationManager : MonoSingleton<FirebaseNotificationManager>
    {
        public void Initialize()
        {
            Debug.Log("[FirebaseNotificationManager] Initialize, Call.");
        }

        /// <summary>
        /// Set only by OnTokenReceived and never cleared. Until then both topic methods return
        /// without doing anything.
        /// </summary>
        private bool _isFirebaseReady = false;

        protected override void OnInitialize()
        {
            Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
            // The continuation runs after this method has returned, so the log at the end fires
            // before the dependency check finishes.
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = task.Result;
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    // Handlers are hooked only when dependencies are Available. Otherwise no token
                    // is delivered here and _isFirebaseReady stays false.
                    FirebaseMessagingInitialize();
                }
                else
                {
                    Debug.LogErrorWithAdditionalData("[FirebaseNotificationManager] OnInitialize, Could not resolve all Firebase dependencies", dependencyStatus);
                    // Firebase Unity SDK is not safe to use here.
                }
            });
            Debug.Log("[FirebaseNotificationManager] OnInitialize, Call.");
        }

        private void FirebaseMessagingInitialize()
        {
            try
            {
                Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
                Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
            }
            catch(Exception e)
            {
                Debug.LogErrorWithAdditionalData("[FirebaseNotificationManager] FirebaseMessagingInitialize, Exception.", e);
            }

            Debug.Log("[FirebaseNotificationManager] FirebaseMessagingInitialize, Call.");
        }

        public void OnTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token)
        {
            // The first token marks messaging as usable. Later token refreshes just set the flag
            // again.
            _isFirebaseReady = true;
            Debug.Log("[FirebaseNotificationManager] OnTokenReceived, Received Registration Token: " + token.Token);
        }

        public void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e)
        {
            Debug.Log("[FirebaseNotificationManager] OnMessageReceived, Received a new message from: " + e.Message.From);
        }

        public void SubscribeTopic(string topic)
        {
            // A topic requested before the first token is never subscribed unless the caller asks
            // again later.
            if(_isFirebaseReady == false)
            {
                return;
            }
            Firebase.Messaging.FirebaseMessaging.Subscribe(topic);
            Debug.Log("[FirebaseNotificationManager] SubscribeTopic, Topic= " + topic);
        }

        public void UnSubscribeTopic(string topic)
        {
            if (_isFirebaseReady == false)
            {
                return;
            }
            Firebase.Messaging.FirebaseMessaging.Unsubscribe(topic);
            Debug.Log("[FirebaseNotificationManager] UnSubscribeTopic, Topic= " + topic);
        }
    }
}
