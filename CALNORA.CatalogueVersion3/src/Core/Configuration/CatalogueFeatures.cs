/*
 * Builds the catalogue features shown to the user: publications, images, collections and
 * converter, in that order. Each property call creates fresh Feature objects. Their display name
 * comes from the current language and their activation flag from the runtime configuration at that
 * moment. Storage sizes are not computed up front: each feature carries a delegate that measures
 * its size when invoked. Publications and images are measured from the asset database, collections
 * and converter from the file system. The file-system delegates log failures and report a size of
 * zero instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Features;

namespace CALNORA.CatalogueVersion3.Core.Configuration
{
    /// <summary>
    /// Class to represent a directory list for all features
    /// </summary>
    public static class CatalogueFeatures
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("CatalogueFeatures");

        /// <summary>
        /// Returns a list of all default catalogue features
        /// </summary>
        public static List<Feature> DefaultCatalogueFeatures
        {
            get { return GetDefaultCatalogueFeatures(); }
        }

        private static Feature PublicationFeature
        {
            get { return GetPublicationFeature(); }
        }

        private static Feature ImagesFeature
        {
            get { return GetImagesFeature(); }
        }

        private static Feature CollectionsFeature
        {
            get { return GetCollectionsFeature(); }
        }

        private static Feature ConverterFeature
        {
            get { return GetConverterFeature(); }
        }

        /// <summary>
        /// A new list with new Feature instances is built on every call, so changes a caller makes
        /// to one list or feature do not carry over to the next call's result.
        /// </summary>
        private static List<Feature> GetDefaultCatalogueFeatures()
        {
            return new List<Feature>()
            {
                PublicationFeature,
                ImagesFeature,
                CollectionsFeature,
                ConverterFeature,
            };
        }

        private static Feature GetPublicationFeature()
        {
            // IsActivate is copied when the feature is built, so a later change to the
            // configuration flag only shows up in features built afterwards. Name and DisplayName
            // both come from the same language text.
            return new Feature
            {
                Name = CurrentLanguage.PublicationsFeatureName,
                DisplayName = CurrentLanguage.PublicationsFeatureName,
                IsActivate = CurrentRuntime.CatalogueConfiguration.IsActivatePublicationFeature,
                LanguageKey = "PublicationFeatureDisplayText",
                FeatureSizeSetter = () =>
                {
                    // This delegate, like the one for images, does not catch exceptions, so a
                    // failure reading the size from the asset database reaches whoever invokes it.
                    return new FileSize(CurrentRuntime.Databases.AssetDatabase.PublicationFeatureSize);
                },
            };
        }

        private static Feature GetImagesFeature()
        {
            return new Feature
            {
                Name = CurrentLanguage.ImagesFeatureName,
                DisplayName = CurrentLanguage.ImagesFeatureName,
                FeatureSizeSetter = () =>
                {
                    return new FileSize(CurrentRuntime.Databases.AssetDatabase.ImagesFeatureSize);
                },
                IsActivate = CurrentRuntime.CatalogueConfiguration.IsActivateImageFeature,
                LanguageKey = "ImagesFeatureDisplayText",
            };
        }

        private static Feature GetCollectionsFeature()
        {
            return new Feature
            {
                Name = CurrentLanguage.CollectionsFeatureName,
                DisplayName = CurrentLanguage.CollectionsFeatureName,
                LanguageKey = "CollectionsFeatureDisplayText",
                IsActivate = CurrentRuntime.CatalogueConfiguration.IsActivateCollectionFeature,
                FeatureSizeSetter = () =>
                {
                    // Starts at zero so that an error in the directory scan below still leaves a
                    // valid size to return.
                    var featureSize = new FileSize(0);
                    try
                    {
                        var collectionsDirectoryInfo = new DirectoryInfo(LocalDirectories.Folder_Collections_AbsolutPath);
                        // The size is summed by the application's drive helper over the full path
                        // of the collections folder.
                        featureSize = new FileSize(ApplicationDriveInfo.GetDiretorySize(collectionsDirectoryInfo.FullName));
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Unable to read directory size of collections directory '{0}' due to: {1}", LocalDirectories.Folder_Collections_AbsolutPath, e.Message) ,e);
                    }

                    return featureSize;
                },
            };
        }

        private static Feature GetConverterFeature()
        {
            return new Feature
            {
                Name = CurrentLanguage.ConverterFeatureName,
                DisplayName = CurrentLanguage.ConverterFeatureName,
                IsActivate = CurrentRuntime.CatalogueConfiguration.IsActivateConverterFeature,
                LanguageKey = "ConverterFeatureDisplayText",
                FeatureSizeSetter = () =>
                {
                    var converterFeatureStorage = new FileSize(0);
                    try
                    {
                        var converterDatabase = new FileInfo(LocalDirectories.File_ConverterDatabase_AbsolutPath);
                        // A missing database file counts as zero bytes; only errors thrown while
                        // reading its information reach the catch below.
                        converterFeatureStorage = new FileSize((converterDatabase != null && converterDatabase.Exists) ? converterDatabase.Length : 0);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Unable to read size of converter database '{0}' due to: {1}", LocalDirectories.File_ConverterDatabase_AbsolutPath, e.Message), e);
                    }
                    return converterFeatureStorage;
                },
            };
        }
    }
}
