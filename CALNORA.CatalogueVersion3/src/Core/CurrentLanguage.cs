/*
 * Exposes user-interface text as static string properties. Each property looks up one fixed key in
 * the WPF application's resource dictionary on every read and casts the result to string. Nothing
 * is cached, so the text returned is whatever the dictionaries merged into
 * Application.Current.Resources hold at the moment of the call. When several merged dictionaries
 * share a key, the one added last wins. Callers need a running Application: a key that is absent
 * yields null, a resource that is not a string throws InvalidCastException, and with no
 * Application at all the read throws NullReferenceException.
 */
using System;
using System.Windows;

namespace CALNORA.CatalogueVersion3.Core
{
    /// <summary>
    /// The class holds no fields. The key string inside each getter is the only link to the XAML
    /// dictionaries, which must use exactly the same key; ResourceDictionary compares string keys
    /// case-sensitively.
    /// </summary>
    public static class CurrentLanguage
    {
        #region WordValues

        /// <summary>
        /// Title for publication number
        /// </summary>
        public static string WordForInternalNumber
        {
            // Here the key equals the property name, but in many later getters it does not. To
            // trace a text to its dictionary entry, search for the key string rather than the
            // property name.
            get { return (string)Application.Current.Resources["WordForInternalNumber"]; }
        }

        /// <summary>
        /// Title for select a collection
        /// </summary>
        public static string WordForSelectACollection
        {
            // The key repeats the property name exactly, so renaming either one alone breaks the
            // lookup without any compile error; the property then returns null.
            get { return (string)Application.Current.Resources["WordForSelectACollection"]; }
        }


        /// <summary>
        /// Title for the word 'Title'
        /// </summary>
        public static string WordForTitle
        {
            // The key drops the 'For' of the property name, so the dictionary entry must be named
            // WordTitle, not WordForTitle.
            get { return (string)Application.Current.Resources["WordTitle"]; }
        }

        /// <summary>
        /// Title for the word 'Type'
        /// </summary>
        public static string WordForType
        {
            // The key is WordType, again without 'For'; the same pattern holds for most Word
            // properties down to WordForPage.
            get { return (string)Application.Current.Resources["WordType"]; }
        }

        /// <summary>
        /// Title for the word 'Size'
        /// </summary>
        public static string WordForSize
        {
            // This reads the entry named WordEntrySize, not WordSize. A dictionary that only
            // defines WordSize makes this property return null.
            get { return (string)Application.Current.Resources["WordEntrySize"]; }
        }

        /// <summary>
        /// Title for the word 'Collection'
        /// </summary>
        public static string WordForCollection
        {
            get { return (string)Application.Current.Resources["WordCollection"]; }
        }

        /// <summary>
        /// Title for the word 'Publication number'
        /// </summary>
        public static string WordForPublicationNumber
        {
            get { return (string)Application.Current.Resources["WordPublicationNumber"]; }
        }

        /// <summary>
        /// Title for the word 'Publishing date'
        /// </summary>
        public static string WordForPublishingDate
        {
            get { return (string)Application.Current.Resources["WordPublishingDate"]; }
        }

        /// <summary>
        /// Title for the word 'Release date'
        /// </summary>
        public static string WordForReleaseDate
        {
            get { return (string)Application.Current.Resources["WordReleaseDate"]; }
        }

        /// <summary>
        /// Title for the word 'State'
        /// </summary>
        public static string WordForState
        {
            // The cast is a hard cast rather than 'as string'. A resource stored under WordState
            // as any non-string object therefore throws instead of returning null.
            get { return (string)Application.Current.Resources["WordState"]; }
        }

        /// <summary>
        /// Title for the word 'CatalogueFeature'
        /// </summary>
        public static string WordForCatalogueFeature
        {
            get { return (string)Application.Current.Resources["WordCatalogueFeature"]; }
        }

        /// <summary>
        /// Title for the word 'Filter'
        /// </summary>
        public static string WordForFilter
        {
            get { return (string)Application.Current.Resources["WordFilter"]; }
        }

        /// <summary>
        /// Title for the word 'ClearAll'
        /// </summary>
        public static string WordForClearAll
        {
            // The key is WordClearAll. Because it is looked up on each access, a binding or caller
            // that read it once keeps the old text after the resources change, until it reads the
            // property again.
            get { return (string)Application.Current.Resources["WordClearAll"]; }
        }

        /// <summary>
        /// Title for the word 'Open all areas'
        /// </summary>
        public static string WordForOpenAllAreas
        {
            // This label text is a separate resource from ToolTipOpenAllAreas further down. A
            // label and a tooltip built from these two properties can therefore differ, and each
            // key must exist on its own.
            get { return (string)Application.Current.Resources["WordOpenAllAreas"]; }
        }

        /// <summary>
        /// Title for the word 'Close all areas'
        /// </summary>
        public static string WordForCloseAllAreas
        {
            get { return (string)Application.Current.Resources["WordCloseAllAreas"]; }
        }

        /// <summary>
        /// Title for the word 'Available Languages'
        /// </summary>
        public static string WordForAvailableLanguageVersions
        {
            get { return (string)Application.Current.Resources["WordAvailableLanguageVersions"]; }
        }

        /// <summary>
        /// Title for the word 'Sort by'
        /// </summary>
        public static string WordForSortBy
        {
            // Like the other getters, this returns a plain string and raises no change
            // notification. Anything that must refresh when resources change has to read the
            // property again.
            get { return (string)Application.Current.Resources["WordSortBy"]; }
        }

        /// <summary>
        /// Title for the word 'Unselect all'
        /// </summary>
        public static string WordForUnselectAll
        {
            get { return (string)Application.Current.Resources["WordUnselectAll"]; }
        }

        /// <summary>
        /// Title for the word 'Table of content'
        /// </summary>
        public static string WordForTableOfContent
        {
            get { return (string)Application.Current.Resources["WordTableOfContent"]; }
        }

        /// <summary>
        /// Title for the word 'Interface language'
        /// </summary>
        public static string WordForInterfaceLanguage
        {
            get { return (string)Application.Current.Resources["WordInterfaceLanguage"]; }
        }

        /// <summary>
        /// Title for the word 'Update'
        /// </summary>
        public static string WordForUpdate
        {
            get { return (string)Application.Current.Resources["WordUpdate"]; }
        }

        /// <summary>
        /// Title for the word 'Welcome'
        /// </summary>
        public static string WordForWelcome
        {
            get { return (string)Application.Current.Resources["WordWelcome"]; }
        }

        /// <summary>
        /// Title for the word 'Do not show me this dialogue again'
        /// </summary>
        public static string WordForDoNotShowMeThisDialogueAgain
        {
            get { return (string)Application.Current.Resources["WordDoNotShowMeThisDialogueAgain"]; }
        }

        /// <summary>
        /// Title for the word 'Interval:'
        /// </summary>
        public static string WordForInterval
        {
            // This property is backed by the key WordUpdateInterval, not WordInterval. The name
            // and the key differ by more than the usual dropped 'For'.
            get { return (string)Application.Current.Resources["WordUpdateInterval"]; }
        }

        /// <summary>
        /// Title for the word 'Daily'
        /// </summary>
        public static string WordForDaily
        {
            // Daily, Weekly, Monthly and Manually are four independent keys. If one is missing
            // from the merged resources, only that property returns null; the others are
            // unaffected.
            get { return (string)Application.Current.Resources["WordDaily"]; }
        }

        /// <summary>
        /// The title for the word 'Weekly'
        /// </summary>
        public static string WordForWeekly
        {
            get { return (string)Application.Current.Resources["WordWeekly"]; }
        }

        /// <summary>
        /// The title for the word 'Monthly'
        /// </summary>
        public static string WordForMonthly
        {
            get { return (string)Application.Current.Resources["WordMonthly"]; }
        }

        /// <summary>
        /// The title for the word 'Manually'
        /// </summary>
        public static string WordForManually
        {
            get { return (string)Application.Current.Resources["WordManually"]; }
        }

        /// <summary>
        /// The title for the word 'Application error'
        /// </summary>
        public static string WordForApplicationError
        {
            // Error and restart words are also fetched at the moment of use. If the resources
            // holding them have not been merged yet, this returns null, as long as an Application
            // exists.
            get { return (string)Application.Current.Resources["WordApplicationError"]; }
        }

        /// <summary>
        /// The title for the word 'Application restart'
        /// </summary>
        public static string WordForApplicationRestart
        {
            get { return (string)Application.Current.Resources["WordApplicationRestart"]; }
        }

        /// <summary>
        /// The title for the word 'Publication languages'
        /// </summary>
        public static string WordForPublicationLanguages
        {
            // The key is WordPublicationLanguages; the value is not derived from
            // WordForAvailableLanguageVersions or from any filter entry.
            get { return (string)Application.Current.Resources["WordPublicationLanguages"]; }
        }

        /// <summary>
        /// The title for the word 'Page'
        /// </summary>
        public static string WordForPage
        {
            // The key is WordPage. The code adds no formatting or numbering, so any page number
            // must be joined by the caller.
            get { return (string)Application.Current.Resources["WordPage"]; }
        }

        /// <summary>
        /// This property has no 'For' in its name, and its key, ThankYou, has no 'Word' prefix
        /// either. The entry must be named exactly ThankYou.
        /// </summary>
        public static string WordThankYou
        {
            get { return (string)Application.Current.Resources["ThankYou"]; }
        }

        /// <summary>
        /// From here to WordForAvailableDiscSpaceWinDrive, the keys keep the 'WordFor' prefix and
        /// match the property names exactly.
        /// </summary>
        public static string WordForInternal
        {
            get { return (string)Application.Current.Resources["WordForInternal"]; }
        }

        public static string WordForExternal
        {
            get { return (string)Application.Current.Resources["WordForExternal"]; }
        }

        public static string WordForInstallationPath
        {
            get { return (string)Application.Current.Resources["WordForInstallationPath"]; }
        }

        public static string WordForInstallationPathLocalDrive
        {
            get { return (string)Application.Current.Resources["WordForInstallationPathLocalDrive"]; }
        }

        /// <summary>
        /// Local-drive and USB-drive installation path texts are two distinct keys. The code does
        /// not choose between them; the caller picks the property.
        /// </summary>
        public static string WordForInstallationPathUSBDrive
        {
            get { return (string)Application.Current.Resources["WordForInstallationPathUSBDrive"]; }
        }

        public static string WordForAvailableDiscSpaceWinDrive
        {
            get { return (string)Application.Current.Resources["WordForAvailableDiscSpaceWinDrive"]; }
        }

        /// <summary>
        /// WordAvailable, WordDiscSpace, WordDiscSpaceUSB and WordUsed use keys identical to their
        /// names, with no 'For'.
        /// </summary>
        public static string WordAvailable
        {
            get { return (string)Application.Current.Resources["WordAvailable"]; }
        }

        public static string WordDiscSpace
        {
            get { return (string)Application.Current.Resources["WordDiscSpace"]; }
        }

        /// <summary>
        /// The USB disc-space text is a separate key from WordDiscSpace and is not derived from it.
        /// </summary>
        public static string WordDiscSpaceUSB
        {
            get { return (string)Application.Current.Resources["WordDiscSpaceUSB"]; }
        }

        public static string WordUsed
        {
            get { return (string)Application.Current.Resources["WordUsed"]; }
        }

        #endregion

        #region Dialog

        /// <summary>
        /// In the Dialog region, every key equals its property name, so a renamed property needs a
        /// matching rename in the dictionaries.
        /// </summary>
        public static string DialogTitleForNewCollection
        {
            get { return (string)Application.Current.Resources["DialogTitleForNewCollection"]; }
        }

        public static string DialogTitleForEditCollection
        {
            get { return (string)Application.Current.Resources["DialogTitleForEditCollection"]; }
        }


        /// <summary>
        /// Publication and image collections have separate dialog text keys; neither falls back to
        /// the other when missing.
        /// </summary>
        public static string DialogTextForNewPublicationCollection
        {
            get { return (string)Application.Current.Resources["DialogTextForNewPublicationCollection"]; }
        }

        public static string DialogTextForNewImageCollection
        {
            get { return (string)Application.Current.Resources["DialogTextForNewImageCollection"]; }
        }

        /// <summary>
        /// The updating, creating and deleting titles are three separate keys, each read fresh on
        /// every access.
        /// </summary>
        public static string DialogTitleForUpdatingCollection
        {
            get { return (string)Application.Current.Resources["DialogTitleForUpdatingCollection"]; }
        }

        public static string DialogTitleForCreatingCollection
        {
            get { return (string)Application.Current.Resources["DialogTitleForCreatingCollection"]; }
        }

        public static string DialogTitleForDeletingCollection
        {
            get { return (string)Application.Current.Resources["DialogTitleForDeletingCollection"]; }
        }

        #endregion

        #region FilterEntries

        /// <summary>
        /// Each filter entry key below equals its property name, except
        /// FilterConverterDecimalPlacesFirstEntry.
        /// </summary>
        public static string FilterPublicationLanguageFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterPublicationLanguageFirstEntry"]; }
        }

        /// <summary>
        /// NoEntry is a second key beside FirstEntry for the publication language filter. Both must
        /// be defined for both properties to return text.
        /// </summary>
        public static string FilterPublicationLanguageNoEntry
        {
            get { return (string)Application.Current.Resources["FilterPublicationLanguageNoEntry"]; }
        }

        public static string FilterPublicationTypeFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterPublicationTypeFirstEntry"]; }
        }

        public static string FilterLubricationSystemFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterLubricationSystemFirstEntry"]; }
        }

        public static string FilterSystemComponentFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterSystemComponentFirstEntry"]; }
        }

        public static string FilterIndustryFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterIndustryFirstEntry"]; }
        }

        public static string FilterConverterGroupFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterConverterGroupFirstEntry"]; }
        }

        public static string FilterConverterDecimalPlacesFirstEntry
        {
            // The key omits 'Places', so the dictionary entry must be named
            // FilterConverterDecimalFirstEntry.
            get { return (string)Application.Current.Resources["FilterConverterDecimalFirstEntry"]; }
        }

        public static string FilterCollectionLanguagesFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterCollectionLanguagesFirstEntry"]; }
        }

        public static string FilterCollectionTypesFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterCollectionTypesFirstEntry"]; }
        }

        public static string FilterCollectionNamesFirstEntry
        {
            get { return (string)Application.Current.Resources["FilterCollectionNamesFirstEntry"]; }
        }

        #endregion

        #region Features

        /// <summary>
        /// The publications feature name
        /// </summary>
        public static string PublicationsFeatureName
        {
            // Feature names map to keys ending in DisplayText. This one reads
            // PublicationFeatureDisplayText, singular, although the property name is plural.
            get { return (string)Application.Current.Resources["PublicationFeatureDisplayText"]; }
        }

        /// <summary>
        /// The images feature name
        /// </summary>
        public static string ImagesFeatureName
        {
            // The remaining feature keys follow the pattern of the plural property stem plus
            // FeatureDisplayText, for example ImagesFeatureDisplayText.
            get { return (string)Application.Current.Resources["ImagesFeatureDisplayText"]; }
        }

        /// <summary>
        /// The collections feature name
        /// </summary>
        public static string CollectionsFeatureName
        {
            get { return (string)Application.Current.Resources["CollectionsFeatureDisplayText"]; }
        }

        /// <summary>
        /// The converter feature name
        /// </summary>
        public static string ConverterFeatureName
        {
            get { return (string)Application.Current.Resources["ConverterFeatureDisplayText"]; }
        }

        /// <summary>
        /// The settings feature name
        /// </summary>
        public static string SettingsFeatureName
        {
            get { return (string)Application.Current.Resources["SettingsFeatureDisplayText"]; }
        }

        /// <summary>
        /// Gets the contact feature name.
        /// </summary>
        public static string ContactFeatureName
        {
            get { return (string)Application.Current.Resources["ContactFeatureDisplayText"]; }
        }

        /// <summary>
        /// Gets the tools feature name.
        /// </summary>
        public static string ToolsFeatureName
        {
            get { return (string)Application.Current.Resources["ToolsFeatureDisplayText"]; }
        }

        /// <summary>
        /// Gets the help feature name.
        /// </summary>
        public static string HelpFeatureName
        {
            get { return (string)Application.Current.Resources["HelpFeatureDisplayText"]; }
        }

        #endregion

        #region Messages

        /// <summary>
        /// The message if an error occured
        /// </summary>
        public static string MessageForAnErrorOccured
        {
            // The key spells 'Occurred' with a double r while the property name uses 'Occured'.
            // Searching the code for one spelling does not find the other.
            get { return (string)Application.Current.Resources["MessageAnErrorOccurred"]; }
        }

        /// <summary>
        /// The message if the application must restarts
        /// </summary>
        public static string MessageForRestartApplication
        {
            // Messages that carry 'For' in the property name drop it in the key, as in
            // MessageRestartApplication here and MessageEmailSubject below.
            get { return (string)Application.Current.Resources["MessageRestartApplication"]; }
        }

        /// <summary>
        /// The message for the email subject
        /// </summary>
        public static string MessageForEmailSubject
        {
            get { return (string)Application.Current.Resources["MessageEmailSubject"]; }
        }

        /// <summary>
        /// The message for the email body
        /// </summary>
        public static string MessageForEmailBody
        {
            get { return (string)Application.Current.Resources["MessageEmailBody"]; }
        }
        /// <summary>
        /// Most properties from here on have no 'For', and their keys equal their names. The
        /// exceptions are MessageForCantStartFromNetworkDrive and MessageUncIsNotSupported.
        /// </summary>
        public static string MessageApplicationLoading
        {
            get { return (string)Application.Current.Resources["MessageApplicationLoading"]; }
        }

        public static string MessageApplicationUpdate
        {
            get { return (string)Application.Current.Resources["MessageApplicationUpdate"]; }
        }

        public static string MessageApplicationCheckingUpdates
        {
            get { return (string)Application.Current.Resources["MessageApplicationCheckingUpdates"]; }
        }

        public static string MessageApplicationLoadingComplete
        {
            get { return (string)Application.Current.Resources["MessageApplicationLoadingComplete"]; }
        }

        public static string MessageApplicationLoadingFinished
        {
            get { return (string)Application.Current.Resources["MessageApplicationLoadingFinished"]; }
        }

        /// <summary>
        /// The loading messages (loading, complete, finished and failed) are four separate keys.
        /// The code attaches no state or ordering to them.
        /// </summary>
        public static string MessageApplicationLoadingFailed
        {
            get { return (string)Application.Current.Resources["MessageApplicationLoadingFailed"]; }
        }

        public static string MessageNoFindResultText
        {
            get { return (string)Application.Current.Resources["MessageNoFindResultText"]; }
        }

        public static string MessageForCantStartFromNetworkDrive
        {
            // The key is MessageCantStartFromNetworkDrive, without the 'For' of the property name.
            get { return (string)Application.Current.Resources["MessageCantStartFromNetworkDrive"]; }
        }

        public static string MessageUncIsNotSupported
        {
            // The entry must be spelled MessageUNCIsNotSupported, with UNC in capitals. A key
            // spelled 'Unc' as in the property name would not be found, because key lookup is
            // case-sensitive.
            get { return (string)Application.Current.Resources["MessageUNCIsNotSupported"]; }
        }

        public static string MessageApplicationItsAlreadyRunning
        {
            get { return (string)Application.Current.Resources["MessageApplicationItsAlreadyRunning"]; }
        }

        public static string MessageUpdateIsRunning
        {
            get { return (string)Application.Current.Resources["MessageUpdateIsRunning"]; }
        }

        public static string MessageApplicationStartFailed
        {
            get { return (string)Application.Current.Resources["MessageApplicationStartFailed"]; }
        }

        public static string MessageApplicationItsStartingFromUSBbutInstalledOnDrive
        {
            get { return (string)Application.Current.Resources["MessageApplicationItsStartingFromUSBbutInstalledOnDrive"]; }
        }

        public static string MessageApplicationInstallingError
        {
            get { return (string)Application.Current.Resources["MessageApplicationInstallingError"]; }
        }

        /// <summary>
        /// This is a title text, not a message body, even though it sits among the messages; its
        /// key matches the name.
        /// </summary>
        public static string MessageTitleApplicationStartFromUSB
        {
            get { return (string)Application.Current.Resources["MessageTitleApplicationStartFromUSB"]; }
        }
        #endregion

        #region Converter

        /// <summary>
        /// The two dialog header keys in the Converter region match their property names. The three
        /// 'AddNew' properties below do not.
        /// </summary>
        public static string ConverterDialogHeaderAddTopic
        {
            get { return (string)Application.Current.Resources["ConverterDialogHeaderAddTopic"]; }
        }

        public static string ConverterDialogHeaderEditTopic
        {
            get { return (string)Application.Current.Resources["ConverterDialogHeaderEditTopic"]; }
        }

        public static string ConverterAddNewTopicNameText
        {
            // The key drops 'Add': the entry is ConverterNewTopicNameText.
            get { return (string)Application.Current.Resources["ConverterNewTopicNameText"]; }
        }

        public static string ConverterAddNewUnitNameText
        {
            // The key is ConverterNewTopicUnitNameText. It contains 'Topic', which the property
            // name lacks.
            get { return (string)Application.Current.Resources["ConverterNewTopicUnitNameText"]; }
        }

        public static string ConverterAddNewGaugeUnitNameText
        {
            // The key reverses the word order of the property name: ConverterNewUnitGaugeNameText,
            // not ConverterNewGaugeUnitNameText.
            get { return (string)Application.Current.Resources["ConverterNewUnitGaugeNameText"]; }
        }

        public static string ConverterCopyTopicNameText
        {
            get { return (string)Application.Current.Resources["ConverterCopyTopicNameText"]; }
        }

        #endregion ConverterTopic
        #region Tooltips


        /// <summary>
        /// Tooltip keys equal their property names and are independent of the WordForOpenAllAreas
        /// and WordForCloseAllAreas label keys.
        /// </summary>
        public static string ToolTipOpenAllAreas
        {
            get { return (string)Application.Current.Resources["ToolTipOpenAllAreas"]; }
        }

        public static string ToolTipCloseAllAreas
        {
            get { return (string)Application.Current.Resources["ToolTipCloseAllAreas"]; }
        }

        #endregion Tooltips

        #region Email
        
        /// <summary>
        /// Email texts come as subject, salutation and body for each feature, each as a separate
        /// key. The code does not join them, so the caller assembles the message.
        /// </summary>
        public static string EmailPublicationsSubject
        {
            get { return (string)Application.Current.Resources["EmailPublicationsSubject"]; }
        }

        public static string EmailPublicationsSalutation
        {
            get { return (string)Application.Current.Resources["EmailPublicationsSalutation"]; }
        }

        /// <summary>
        /// The body is returned as stored. Any placeholders inside it are not filled here, and a
        /// missing key gives null rather than an empty string.
        /// </summary>
        public static string EmailPublicationsBody
        {
            get { return (string)Application.Current.Resources["EmailPublicationsBody"]; }
        }
        


        /// <summary>
        /// The image email keys mirror the publication ones, with 'Images' in place of
        /// 'Publications'.
        /// </summary>
        public static string EmailImagesSubject
        {
            get { return (string)Application.Current.Resources["EmailImagesSubject"]; }
        }

        public static string EmailImagesSalutation
        {
            get { return (string)Application.Current.Resources["EmailImagesSalutation"]; }
        }

        public static string EmailImagesBody
        {
            get { return (string)Application.Current.Resources["EmailImagesBody"]; }
        }

        

        /// <summary>
        /// The collection email keys follow the same subject, salutation and body triple.
        /// </summary>
        public static string EmailCollectionsSubject
        {
            get { return (string)Application.Current.Resources["EmailCollectionsSubject"]; }
        }

        public static string EmailCollectionsSalutation
        {
            get { return (string)Application.Current.Resources["EmailCollectionsSalutation"]; }
        }

        public static string EmailCollectionsBody
        {
            get { return (string)Application.Current.Resources["EmailCollectionsBody"]; }
        }



        /// <summary>
        /// Technical support has one subject key but two recipient properties further down.
        /// </summary>
        public static string EmailTechnicalSupportSubject
        {
            get { return (string)Application.Current.Resources["EmailTechnicalSupportSubject"]; }
        }

        /// <summary>
        /// The two recipient properties differ only in their suffix and read separate keys. The
        /// code picks neither; the caller chooses which one to use.
        /// </summary>
        public static string EmailTechnicalSupportRecipientCALNORA
        {
            get { return (string)Application.Current.Resources["EmailTechnicalSupportRecipientCALNORA"]; }
        }

        public static string EmailTechnicalSupportRecipientMELVINEX
        {
            get { return (string)Application.Current.Resources["EmailTechnicalSupportRecipientMELVINEX"]; }
        }

        /// <summary>
        /// The attachment word is a standalone key. It is not derived from or combined with any
        /// subject or body text here.
        /// </summary>
        public static string EmailWordAttachment
        {
            get { return (string)Application.Current.Resources["EmailWordAttachment"]; }
        }



        /// <summary>
        /// The invitation request subject and its recipient are separate keys, read independently
        /// like the technical support pair.
        /// </summary>
        public static string EmailInvitationRequestsToYammerGroupSubject
        {
            get { return (string)Application.Current.Resources["EmailInvitationRequestsToYammerGroupSubject"]; }
        }

        public static string EmailYammerGroupRecipientMELVINEX
        {
            get { return (string)Application.Current.Resources["EmailYammerGroupRecipientMELVINEX"]; }
        }


        /// <summary>
        /// Although it sits in the Email region, this returns a web page address stored as text.
        /// Callers receive the raw string, and any conversion to a Uri happens outside this class.
        /// </summary>
        public static string UrlWebPageCALNORA
        {
            get { return (string)Application.Current.Resources["UrlWebPageCALNORA"]; }
        }
        #endregion Email
    }
}
