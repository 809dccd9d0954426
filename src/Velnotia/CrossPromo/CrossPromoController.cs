/*
 * Holds the data model and scene references for a cross-promotion window in Unity. It has a static
 * Instance field, JSON key names, and a descriptor class that groups an enabled flag, four UI
 * colors, a version and a list of promoted apps. Serialized fields point to the window, buttons
 * and images. Download, parse and UI-update steps are laid out as coroutines, with
 * CoroutineWithData pairing a Coroutine handle with a result object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;
using UnityEngine.Advertisements;
using Velnotia;
using UnityEngine.UI;

namespace Velnotia.CrossPromo {
    public class CrossPromoController : MonoBehaviour {
        /// <summary>
        /// Static, so one value is shared by every instance of this component.
        /// </summary>
        public static CrossPromoController Instance;

        #region KEYS
        const string KEY_ENABLED = "IsEnabled";
        const string KEY_IOS = "-iOS";
        const string KEY_ANDROID = "-Android";
        const string KEY_VERSION = "Version";
        const string KEY_APP_PREFIX = "games";
        const string KEY_APP_TITLE = "name";
        const string KEY_IMAGE_URL = "icon";
        const string KEY_ID = "pkg";
        const string KEY_FRAME_COLOR = "FrameColor";
        const string KEY_NEW_TEXT_COLOR = "NewTextColor";
        const string KEY_PLAY_BTN_COLOR = "PlayBtnColor";
        const string KEY_TEXT_BTN_COLOR = "PlayBtnTextColor";
        #endregion

        /// <summary>
        /// Static, so the current icon URL and package id outlive any single instance of the
        /// component; both start as empty strings rather than null.
        /// </summary>
        static string _curPromoSpriteUrl = string.Empty;
        static string _curPromoPkg = string.Empty;

        CrossPromoDescriptor _currentDesc = null;

        #region Structs
        class AppItem {
            public string AppTitle {
                get;
                set;
            }

            public string IconUrl {
                get;
                set;
            }

            public string Id {
                get;
                set;
            }
            public void Print() {

            }
        };

        /// <summary>
        /// Groups the values read from one descriptor; the constructor creates Items so a fresh
        /// descriptor holds an empty list rather than null.
        /// </summary>
        class CrossPromoDescriptor {
            public CrossPromoDescriptor() {
                Items = new List<AppItem>();
            }

            public bool IsEnabled {
                get;
                set;
            }

            public Color FrameColor {
                get;
                set;
            }

            public Color NewTextColor {
                get;
                set;
            }

            public Color PlayBtnColor {
                get;
                set;
            }

            public Color PlayBtnTextColor {
                get;
                set;
            }

            public AppItem App {
                get;
                set;
            }

            public int AppsCount {
                get;
                set;
            }

            public int Version {
                get;
                set;
            }

            public List<AppItem> Items {
                get;
                set;
            }
        };

        #endregion

        #region VARIABLES
        /// <summary>
        /// Static, so the flag is shared across all instances and stays set while the app runs.
        /// </summary>
        static bool _updatesChecked = false;

        /// <summary>
        /// Public fields are serialized by Unity, so their values can be set in the Inspector.
        /// </summary>
        public string DescriptorUrl;
        public GameObject PromoWindow;
        public GameObject PromoButton;
        public Button PlayBtn;
        public Button OkBtn;

        public bool LogOn = true;

        public Image PromoImage;
        public Image FrameImage;
        public Image NewTextImage;
        public Image PlayBtnText;

        /// <summary>
        /// Static flags shared by all instances; both start false.
        /// </summary>
        public static bool AdShown = false;
        public static bool AdLoaded = false;
        #endregion

        void Awake() {
        }

        void checkForUpdates() {

        }

        void loadConfig() {

        }

        IEnumerator DownloadJsonDescriptor() {
            yield return null;
        }

        IEnumerator HandleResponse(string responseJson) {
            yield return null;
        }

        IEnumerator updateUI(bool forceReplace = false) {
            yield break;
        }

        public void UpdatePromoSprite() {
                    
        }

        /// <summary>
        /// hour defaults to 0 when the caller omits it.
        /// </summary>
        public void ShowPromoWindow(int hour = 0) {
         
        }

        class CoroutineWithData {
            /// <summary>
            /// The private setter means only this class can assign the handle, while result is an
            /// untyped public field.
            /// </summary>
            public Coroutine coroutine { get; private set; }
            public object result;
            IEnumerator target;
            public CoroutineWithData(MonoBehaviour owner, IEnumerator target) {
               
            }

            IEnumerator Run() {
                yield break;
            }
        }
 
        IEnumerator downloadImage(string url) {
            yield break;
        }
        #region C# side
        /// <summary>
        /// Returns false for every hour value.
        /// </summary>
        public bool CanShowAds(int hour = 0) {
            return false;
        }


        /// <summary>
        /// Returns false regardless of any loaded state.
        /// </summary>
        public bool CrossPromoLoaded() {
            return false;
        }
        #endregion
    }
}
