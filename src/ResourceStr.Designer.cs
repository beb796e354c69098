namespace ThresherUltimateCustomerFWU {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceStr {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceStr() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ThresherUltimateCustomerFWU.ResourceStr", typeof(ResourceStr).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CANCEL.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (cable provided in the box)..
        /// </summary>
        internal static string chargingcableprompt {
            get {
                return ResourceManager.GetString("chargingcableprompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The base station was not found. Check that it is connected..
        /// </summary>
        internal static string checkbasestation {
            get {
                return ResourceManager.GetString("checkbasestation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The headset was not found. Check that it is connected..
        /// </summary>
        internal static string checkheadset {
            get {
                return ResourceManager.GetString("checkheadset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware versions could not be read..
        /// </summary>
        internal static string checkverfail {
            get {
                return ResourceManager.GetString("checkverfail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close every other application that uses the headset or the base station..
        /// </summary>
        internal static string closeallapp {
            get {
                return ResourceManager.GetString("closeallapp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the headset's configuration software before you update..
        /// </summary>
        internal static string closesynapse {
            get {
                return ResourceManager.GetString("closesynapse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The update and the pairing are done. Your headset is ready to use..
        /// </summary>
        internal static string congratulation {
            get {
                return ResourceManager.GetString("congratulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect the headset to the PC using the charging cable.
        /// </summary>
        internal static string ConnHeadsetbychargingcable {
            get {
                return ResourceManager.GetString("ConnHeadsetbychargingcable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The base station update failed..
        /// </summary>
        internal static string donglefail {
            get {
                return ResourceManager.GetString("donglefail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dongle Version: .
        /// </summary>
        internal static string donglever {
            get {
                return ResourceManager.GetString("donglever", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FINISH.
        /// </summary>
        internal static string finish {
            get {
                return ResourceManager.GetString("finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The headset update failed..
        /// </summary>
        internal static string headsetupdatefail {
            get {
                return ResourceManager.GetString("headsetupdatefail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Headset Version: .
        /// </summary>
        internal static string headsetver {
            get {
                return ResourceManager.GetString("headsetver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device library could not be started..
        /// </summary>
        internal static string initdllfail {
            get {
                return ResourceManager.GetString("initdllfail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latest Version: .
        /// </summary>
        internal static string lastestver {
            get {
                return ResourceManager.GetString("lastestver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your headset and base station are up to date..
        /// </summary>
        internal static string noneedupdate {
            get {
                return ResourceManager.GetString("noneedupdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not unplug the headset or the base station until the update is done..
        /// </summary>
        internal static string Nounplug {
            get {
                return ResourceManager.GetString("Nounplug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PAIR.
        /// </summary>
        internal static string pair {
            get {
                return ResourceManager.GetString("pair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pairing....
        /// </summary>
        internal static string pairing {
            get {
                return ResourceManager.GetString("pairing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The headset must be paired with the base station. Click PAIR..
        /// </summary>
        internal static string pairreq {
            get {
                return ResourceManager.GetString("pairreq", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect the base station to the PC with its USB cable..
        /// </summary>
        internal static string Plugdongle {
            get {
                return ResourceManager.GetString("Plugdongle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unplug the base station and plug it back in..
        /// </summary>
        internal static string poweronbasestation {
            get {
                return ResourceManager.GetString("poweronbasestation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Click Retry to try again..
        /// </summary>
        internal static string retryprompt {
            get {
                return ResourceManager.GetString("retryprompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} FIRMWARE UPDATER.
        /// </summary>
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPDATE.
        /// </summary>
        internal static string update {
            get {
                return ResourceManager.GetString("update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating firmware....
        /// </summary>
        internal static string updatefw {
            get {
                return ResourceManager.GetString("updatefw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update is required.
        /// </summary>
        internal static string updatereq {
            get {
                return ResourceManager.GetString("updatereq", resourceCulture);
            }
        }
    }
}
