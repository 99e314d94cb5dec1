/*
 * Defines XML message shapes that XmlSerializer maps onto plain classes, each property reading and
 * writing one private backing field with no validation or conversion. The classes marked XmlRoot
 * (userLoginResponse, logoutEvent, DeviceDataList, presenceStateToSet, presenceStates,
 * telephonyPresenceEvent) are whole documents whose root element is in the shared namespace while
 * their child elements are unqualified. The other classes only appear nested inside those
 * documents. Several optional value-typed members are paired with an XmlIgnore'd ...Specified
 * flag, which decides whether the member is written and records whether it was read.
 */
namespace DesktopIntegration.Adapter {
    
    /// <summary>
    /// User carries its data as XML attributes (enabled, username) on one element rather than as
    /// child elements, and deviceData.users holds it under user item elements. XmlSerializer needs
    /// the implicit public parameterless constructor, so adding only a parameterised constructor
    /// would stop this type from serializing.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class User {
        
        private bool enabledField;
        
        /// <summary>
        /// Backing value for enabledSpecified; it starts false, so a new User writes no enabled
        /// attribute until this flag is set to true.
        /// </summary>
        private bool enabledFieldSpecified;
        
        private string usernameField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool enabledSpecified {
            // XmlSerializer checks this before writing enabled and sets it to true when it reads
            // the attribute. For example, an element with only a username attribute reads as
            // enabled false and enabledSpecified false, whereas an explicit enabled of false reads
            // as false and true. This flag is the only way to tell those two cases apart.
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string username {
            // A null username writes no attribute, and an element without the attribute reads back
            // as null. Code that reads users must therefore allow for a null name.
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
    }
    
    /// <summary>
    /// HuntGroup has the same three members and the same attribute-based XML form as User, but it
    /// is a separate type that appears in deviceData.huntGroups under huntgroup item elements. A
    /// change made to one of these classes is not carried over to the other.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HuntGroup {
        
        private bool enabledField;
        
        private bool enabledFieldSpecified;
        
        private string usernameField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool enabledSpecified {
            // Same pairing as User.enabledSpecified: it is false until it is set or until enabled
            // is read from the XML. A missing attribute and an explicit false therefore differ
            // only in this flag.
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string username {
            get {
                return this.usernameField;
            }
            set {
                // When this is null, the username attribute is left out entirely on write.
                this.usernameField = value;
            }
        }
    }
    
    /// <summary>
    /// deviceData describes one device as unqualified child elements. It is reached through both
    /// userLoginResponse.devices and DeviceDataList.deviceData, so changing its members changes the
    /// shape of both documents.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class deviceData {
        
        /// <summary>
        /// switchingSubdomain through monitorID are plain strings. A null value writes no element
        /// and a missing element reads as null; none of them is trimmed or checked here.
        /// </summary>
        private string switchingSubdomainField;
        
        private string userExtensionField;
        
        private string physicalExtensionField;
        
        private string guidField;
        
        private string userNameField;
        
        private string fullNameField;
        
        private string monitorIDField;
        
        /// <summary>
        /// This member has no Specified companion, so the property alone cannot show whether the
        /// element was present in the XML.
        /// </summary>
        private deviceCategory deviceCategoryField;
        
        /// <summary>
        /// This is a bool without a Specified flag. It is always written, and it reads as false
        /// when the element is missing, so a false value may mean either case.
        /// </summary>
        private bool inServiceField;
        
        /// <summary>
        /// loginTime, logoutTime and wrapupTime are longs with no Specified flags. Each is always
        /// written, a missing element reads as 0, and nothing here converts them or checks their
        /// range.
        /// </summary>
        private long loginTimeField;
        
        private long logoutTimeField;
        
        private long wrapupTimeField;
        
        /// <summary>
        /// Behaves like inService: it is always written, and a missing element cannot be told apart
        /// from false.
        /// </summary>
        private bool exDirectoryField;
        
        /// <summary>
        /// Like deviceCategory, this has no Specified companion, so whether the element was present
        /// is not recorded.
        /// </summary>
        private deviceDataCallDistributionMode callDistributionModeField;
        
        /// <summary>
        /// This is a wrapped array. XmlArray produces one huntGroups element that contains one
        /// huntgroup element per entry, unlike the flat devices list in userLoginResponse.
        /// </summary>
        private HuntGroup[] huntGroupsField;
        
        private User[] usersField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string switchingSubdomain {
            get {
                return this.switchingSubdomainField;
            }
            set {
                this.switchingSubdomainField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userExtension {
            get {
                return this.userExtensionField;
            }
            set {
                this.userExtensionField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string physicalExtension {
            get {
                return this.physicalExtensionField;
            }
            set {
                this.physicalExtensionField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fullName {
            get {
                return this.fullNameField;
            }
            set {
                this.fullNameField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string monitorID {
            get {
                return this.monitorIDField;
            }
            set {
                this.monitorIDField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public deviceCategory deviceCategory {
            get {
                return this.deviceCategoryField;
            }
            set {
                this.deviceCategoryField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool inService {
            get {
                return this.inServiceField;
            }
            set {
                this.inServiceField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long loginTime {
            get {
                return this.loginTimeField;
            }
            set {
                this.loginTimeField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long logoutTime {
            get {
                return this.logoutTimeField;
            }
            set {
                this.logoutTimeField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long wrapupTime {
            get {
                return this.wrapupTimeField;
            }
            set {
                this.wrapupTimeField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool exDirectory {
            get {
                return this.exDirectoryField;
            }
            set {
                this.exDirectoryField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public deviceDataCallDistributionMode callDistributionMode {
            get {
                return this.callDistributionModeField;
            }
            set {
                this.callDistributionModeField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [global::System.Xml.Serialization.XmlArrayItemAttribute("huntgroup", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public HuntGroup[] huntGroups {
            get {
                // The getter returns the stored array itself, so changing its elements through the
                // returned reference changes this object. A null array writes no huntGroups
                // wrapper, so readers must allow for null.
                return this.huntGroupsField;
            }
            set {
                this.huntGroupsField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [global::System.Xml.Serialization.XmlArrayItemAttribute("user", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public User[] users {
            get {
                // Wrapped the same way as huntGroups, but the item elements are named user. Null
                // is possible here as well.
                return this.usersField;
            }
            set {
                this.usersField = value;
            }
        }
    }
    
    /// <summary>
    /// userLoginResponse is a root document named after the class, in the shared namespace, with
    /// unqualified children. Many members come in value-plus-Specified pairs. Check the flag before
    /// trusting the value, because an absent number reads as 0 and an absent bool reads as false.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class userLoginResponse {
        
        private string applicationVersionField;
        
        private string clientSessionIDField;
        
        private string userNameField;
        
        private string userExtensionField;
        
        private string userSwitchDeviceField;
        
        /// <summary>
        /// userParkSlots and userHuntGroups are single strings, not arrays, so any structure inside
        /// them has to be parsed by whoever reads them.
        /// </summary>
        private string userParkSlotsField;
        
        private string userHuntGroupsField;
        
        /// <summary>
        /// The element is written only when stationMonitorEnabledFieldSpecified is true. A response
        /// that omits it reads as false with the flag false.
        /// </summary>
        private bool stationMonitorEnabledField;
        
        private bool stationMonitorEnabledFieldSpecified;
        
        private string userMonitorIDField;
        
        /// <summary>
        /// This is a flat array: XmlElement("devices") on an array gives one devices element per
        /// entry with no wrapper, and entries are read in document order.
        /// </summary>
        private deviceData[] devicesField;
        
        /// <summary>
        /// This has no Specified companion, unlike xmppConnectionFailureCode below. Whatever this
        /// field holds is written, and a missing element leaves the field's default value in place.
        /// </summary>
        private userLoginResponseLoginFailureCode loginFailureCodeField;
        
        private userLoginResponseXmppConnectionFailureCode xmppConnectionFailureCodeField;
        
        /// <summary>
        /// This gates xmppConnectionFailureCode. While it is false the code is not written, and on
        /// read it becomes true only if the element was present.
        /// </summary>
        private bool xmppConnectionFailureCodeFieldSpecified;
        
        private string subscriptionUrlField;
        
        /// <summary>
        /// This is a long paired with ipOfficeTimestampFieldSpecified. For example, a response
        /// without the element gives 0 and false, so 0 alone does not mean a timestamp of zero was
        /// sent.
        /// </summary>
        private long ipOfficeTimestampField;
        
        private bool ipOfficeTimestampFieldSpecified;
        
        /// <summary>
        /// The timezone is kept as the raw string from the XML; nothing here parses or validates
        /// it.
        /// </summary>
        private string ipOfficeTimezoneField;
        
        private userLoginResponseUserLicensePackage userLicensePackageField;
        
        /// <summary>
        /// Backing value for userLicensePackageSpecified. The license package is written only when
        /// this is true, and it is set to true only when the element was read.
        /// </summary>
        private bool userLicensePackageFieldSpecified;
        
        /// <summary>
        /// The WebSocket and HTTP port numbers are longs, each with its own Specified flag, so a
        /// value of 0 with the flag false means the element was absent. No check here keeps them
        /// within 0 to 65535.
        /// </summary>
        private long webSocketHttpPortField;
        
        private bool webSocketHttpPortFieldSpecified;
        
        private long webSocketHttpsPortField;
        
        private bool webSocketHttpsPortFieldSpecified;
        
        /// <summary>
        /// The enabled flags are separate from the port values. For example, webSocketHttpPort 8080
        /// with webSocketHttpPortEnabled false, and both Specified flags true, is a valid state, so
        /// reading only the port does not tell you whether it is in use.
        /// </summary>
        private bool webSocketHttpPortEnabledField;
        
        private bool webSocketHttpPortEnabledFieldSpecified;
        
        private bool webSocketHttpsPortEnabledField;
        
        private bool webSocketHttpsPortEnabledFieldSpecified;
        
        private long httpPortField;
        
        private bool httpPortFieldSpecified;
        
        private long httpsPortField;
        
        private bool httpsPortFieldSpecified;
        
        /// <summary>
        /// The WebSocket URLs have no Specified flags: null means the element was absent. They are
        /// stored as strings and are not parsed into Uri objects here.
        /// </summary>
        private string webSocketWsUrlField;
        
        private string webSocketWssUrlField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string applicationVersion {
            get {
                return this.applicationVersionField;
            }
            set {
                this.applicationVersionField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string clientSessionID {
            get {
                return this.clientSessionIDField;
            }
            set {
                this.clientSessionIDField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userExtension {
            get {
                return this.userExtensionField;
            }
            set {
                this.userExtensionField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userSwitchDevice {
            get {
                return this.userSwitchDeviceField;
            }
            set {
                this.userSwitchDeviceField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userParkSlots {
            get {
                return this.userParkSlotsField;
            }
            set {
                this.userParkSlotsField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userHuntGroups {
            get {
                return this.userHuntGroupsField;
            }
            set {
                this.userHuntGroupsField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool stationMonitorEnabled {
            get {
                return this.stationMonitorEnabledField;
            }
            set {
                this.stationMonitorEnabledField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool stationMonitorEnabledSpecified {
            get {
                return this.stationMonitorEnabledFieldSpecified;
            }
            set {
                this.stationMonitorEnabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userMonitorID {
            get {
                return this.userMonitorIDField;
            }
            set {
                this.userMonitorIDField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("devices", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public deviceData[] devices {
            get {
                // The getter returns the stored array itself, not a copy. When no devices elements
                // were read it can be null, so callers must allow for that before iterating.
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public userLoginResponseLoginFailureCode loginFailureCode {
            get {
                // The value comes back as read or as last set. Nothing records whether the element
                // was present in the XML.
                return this.loginFailureCodeField;
            }
            set {
                this.loginFailureCodeField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public userLoginResponseXmppConnectionFailureCode xmppConnectionFailureCode {
            get {
                return this.xmppConnectionFailureCodeField;
            }
            set {
                this.xmppConnectionFailureCodeField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool xmppConnectionFailureCodeSpecified {
            get {
                // XmlSerializer sets this to true when it reads xmppConnectionFailureCode. Code
                // that builds a response must set it to true, or the code is not written.
                return this.xmppConnectionFailureCodeFieldSpecified;
            }
            set {
                this.xmppConnectionFailureCodeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string subscriptionUrl {
            get {
                return this.subscriptionUrlField;
            }
            set {
                this.subscriptionUrlField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ipOfficeTimestamp {
            get {
                return this.ipOfficeTimestampField;
            }
            set {
                this.ipOfficeTimestampField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ipOfficeTimestampSpecified {
            get {
                // This is true only when ipOfficeTimestamp came from the XML or was set to true by
                // code. Read the timestamp only after checking this flag.
                return this.ipOfficeTimestampFieldSpecified;
            }
            set {
                this.ipOfficeTimestampFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ipOfficeTimezone {
            get {
                return this.ipOfficeTimezoneField;
            }
            set {
                this.ipOfficeTimezoneField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public userLoginResponseUserLicensePackage userLicensePackage {
            get {
                return this.userLicensePackageField;
            }
            set {
                this.userLicensePackageField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool userLicensePackageSpecified {
            get {
                // This must be true for userLicensePackage to be written. A response that lacks
                // the element leaves both this flag and the value at their defaults.
                return this.userLicensePackageFieldSpecified;
            }
            set {
                this.userLicensePackageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long webSocketHttpPort {
            get {
                return this.webSocketHttpPortField;
            }
            set {
                this.webSocketHttpPortField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool webSocketHttpPortSpecified {
            get {
                // XmlSerializer sets this when the webSocketHttpPort element is read. The same
                // pattern applies to the HTTPS, enabled and plain HTTP port flags that follow.
                return this.webSocketHttpPortFieldSpecified;
            }
            set {
                this.webSocketHttpPortFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long webSocketHttpsPort {
            get {
                return this.webSocketHttpsPortField;
            }
            set {
                this.webSocketHttpsPortField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool webSocketHttpsPortSpecified {
            get {
                return this.webSocketHttpsPortFieldSpecified;
            }
            set {
                this.webSocketHttpsPortFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool webSocketHttpPortEnabled {
            get {
                return this.webSocketHttpPortEnabledField;
            }
            set {
                this.webSocketHttpPortEnabledField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool webSocketHttpPortEnabledSpecified {
            get {
                return this.webSocketHttpPortEnabledFieldSpecified;
            }
            set {
                this.webSocketHttpPortEnabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool webSocketHttpsPortEnabled {
            get {
                return this.webSocketHttpsPortEnabledField;
            }
            set {
                this.webSocketHttpsPortEnabledField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool webSocketHttpsPortEnabledSpecified {
            get {
                return this.webSocketHttpsPortEnabledFieldSpecified;
            }
            set {
                this.webSocketHttpsPortEnabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long httpPort {
            get {
                return this.httpPortField;
            }
            set {
                this.httpPortField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool httpPortSpecified {
            get {
                // This controls whether httpPort is written. A value of 0 with this flag false
                // means the port was not supplied.
                return this.httpPortFieldSpecified;
            }
            set {
                this.httpPortFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long httpsPort {
            get {
                return this.httpsPortField;
            }
            set {
                this.httpsPortField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool httpsPortSpecified {
            get {
                // This controls whether httpsPort is written and records whether it was read.
                // Check it before using httpsPort.
                return this.httpsPortFieldSpecified;
            }
            set {
                this.httpsPortFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string webSocketWsUrl {
            get {
                return this.webSocketWsUrlField;
            }
            set {
                this.webSocketWsUrlField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string webSocketWssUrl {
            get {
                return this.webSocketWssUrlField;
            }
            set {
                this.webSocketWssUrlField = value;
            }
        }
    }
    
    /// <summary>
    /// logoutEvent is a root document with a single logoutReason child. Its root element name is
    /// the class name, and it is in the shared namespace.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class logoutEvent {
        
        /// <summary>
        /// This has no Specified companion, so a document without logoutReason gives the field's
        /// default value, which cannot be told apart from an explicit one.
        /// </summary>
        private logoutEventReasonCode logoutReasonField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public logoutEventReasonCode logoutReason {
            get {
                return this.logoutReasonField;
            }
            set {
                this.logoutReasonField = value;
            }
        }
    }
    
    /// <summary>
    /// DeviceDataList is a root document holding a flat sequence of deviceData elements directly
    /// under the root, with no wrapper.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class DeviceDataList {
        
        private deviceData[] deviceDataField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("deviceData", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public deviceData[] deviceData {
            get {
                // The getter returns the stored array, which can be null when no deviceData
                // elements were read; changing its elements changes this object.
                return this.deviceDataField;
            }
            set {
                this.deviceDataField = value;
            }
        }
    }
    
    /// <summary>
    /// presenceStateToSet is a root document that wraps exactly one PresenceState element named
    /// presenceState.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class presenceStateToSet {
        
        private PresenceState presenceStateField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PresenceState presenceState {
            get {
                // The value can be null if the presenceState element is missing, so readers must
                // check it before using jid, status, type or mode.
                return this.presenceStateField;
            }
            set {
                this.presenceStateField = value;
            }
        }
    }
    
    /// <summary>
    /// PresenceState is a nested, non-root type used both singly in presenceStateToSet and as array
    /// entries in presenceStates, so changing its members affects both documents.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PresenceState {
        
        /// <summary>
        /// jid and status are plain strings: null means no element, and nothing here checks their
        /// format.
        /// </summary>
        private string jidField;
        
        private string statusField;
        
        /// <summary>
        /// type and mode have no Specified flags, so the class cannot record whether these elements
        /// were present in the XML.
        /// </summary>
        private PresenceType typeField;
        
        private PresenceMode modeField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string jid {
            get {
                return this.jidField;
            }
            set {
                this.jidField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PresenceType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PresenceMode mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }
    }
    
    /// <summary>
    /// TelephonyPresence is a nested type, carried inside telephonyPresenceEvent, that holds one
    /// device's state as a device string, eight bools and a forward target string.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TelephonyPresence {
        
        /// <summary>
        /// forDevice is a plain string: a null value writes no element and a missing element reads
        /// as null.
        /// </summary>
        private string forDeviceField;
        
        /// <summary>
        /// None of the eight bools from here down has a Specified flag. Each is always written, and
        /// a missing element reads as false; stateUnknown false, for example, does not prove the
        /// element was sent.
        /// </summary>
        private bool stateUnknownField;
        
        private bool canPickupField;
        
        private bool ringingField;
        
        private bool onhookField;
        
        private bool onlineField;
        
        private bool dndonField;
        
        private bool inserviceField;
        
        private bool fwdonField;
        
        /// <summary>
        /// fwdTo is kept as given whatever fwdon holds. Nothing here clears it when fwdon is false,
        /// or requires it when fwdon is true.
        /// </summary>
        private string fwdToField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string forDevice {
            get {
                return this.forDeviceField;
            }
            set {
                this.forDeviceField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool stateUnknown {
            get {
                return this.stateUnknownField;
            }
            set {
                this.stateUnknownField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool canPickup {
            get {
                return this.canPickupField;
            }
            set {
                this.canPickupField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ringing {
            get {
                return this.ringingField;
            }
            set {
                this.ringingField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool onhook {
            get {
                return this.onhookField;
            }
            set {
                this.onhookField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool online {
            get {
                return this.onlineField;
            }
            set {
                this.onlineField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool dndon {
            get {
                return this.dndonField;
            }
            set {
                this.dndonField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool inservice {
            get {
                return this.inserviceField;
            }
            set {
                this.inserviceField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fwdon {
            get {
                return this.fwdonField;
            }
            set {
                this.fwdonField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fwdTo {
            get {
                return this.fwdToField;
            }
            set {
                this.fwdToField = value;
            }
        }
    }
    
    /// <summary>
    /// presenceStates is a root document that lists PresenceState entries as flat presenceState
    /// elements directly under the root.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class presenceStates {
        
        private PresenceState[] presenceStateField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("presenceState", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PresenceState[] presenceState {
            get {
                // The getter returns the stored array, which can be null when no entries were
                // read; changing its elements changes this object.
                return this.presenceStateField;
            }
            set {
                this.presenceStateField = value;
            }
        }
    }
    
    /// <summary>
    /// telephonyPresenceEvent is a root document that wraps one TelephonyPresence element named
    /// telephonyPresence.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class telephonyPresenceEvent {
        
        private TelephonyPresence telephonyPresenceField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TelephonyPresence telephonyPresence {
            get {
                // The value can be null when the child element is missing, so it must be checked
                // before any of its fields are read.
                return this.telephonyPresenceField;
            }
            set {
                this.telephonyPresenceField = value;
            }
        }
    }
}
