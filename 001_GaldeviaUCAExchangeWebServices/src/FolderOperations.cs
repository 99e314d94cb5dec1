/*
 * Finds or creates mail folders directly under the mailbox's message folder root for conversation
 * history use. Name and class searches page through the root's direct children 50 at a time.
 * Matching folders are fully loaded before they are returned. SetFolder combines a name lookup
 * with creation when nothing matches. FindDefaultConversationHistoryFolder chooses between the
 * Exchange 2013 well-known folder and a lookup first by name, then by folder class. EWS local and
 * remote exceptions are logged and turned into a null result, while a null or empty name or class
 * throws ArgumentException.
 */
using System;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Exchange.WebServices.Data;

namespace Galdevia.UCA.ExchangeWebServices
{
    internal class FolderOperations
    {
        private const string LOGTAG = "FolderOperations: ";
        /// <summary>
        /// Folder class given to created folders and used by the class search, so folders made here
        /// can be found by class later.
        /// </summary>
        private const string CHFOLDER_CLASS = "IPF.Note.Microsoft.Conversation";
        /// <summary>
        /// Display name tried first when looking up the conversation history folder on versions
        /// other than Exchange 2013.
        /// </summary>
        private const string CHFOLDER_DEFAULT = "Conversation History";
        /// <summary>
        /// Page size for FindFolders calls; the view offset advances by this amount per page.
        /// </summary>
        private const int MAXSEARCHSIZE = 50;

        private ExchangeService exchService;
        private ILogger logger;

        internal FolderOperations(ExchangeService service, ILogger logger)
        {
            this.exchService = service;
            this.logger = logger;
        }

        /// <summary>
        /// find said folder and set it as default folder for Conversation History operations (creation of folder if necessary)
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        internal Folder SetFolder(string folderName)
        {
            if (String.IsNullOrEmpty(folderName))
            {
                throw new ArgumentException("Folder name cannot be null or empty");
            }
            Folder folder = FindFolder(folderName);
            if (folder == null)
            {
                // The result can still be null, because CreateFolder returns null when the save
                // fails.
                folder = CreateFolder(folderName);
            }
            return folder;
        }

        /// <summary>
        ///  find folder by name. return null if not found
        /// </summary>
        /// <param name="searchName"></param>
        /// <returns></returns>
        internal Folder FindFolder(string searchName)
        {
            if (String.IsNullOrEmpty(searchName))
            {
                throw new ArgumentException("Folder name cannot be null or empty");
            }

            try
            {
                FolderView view = new FolderView(MAXSEARCHSIZE, 0);

                // Only the id and display name are requested for each candidate; the full property
                // set is fetched with Load on a match.
                view.PropertySet = new PropertySet(BasePropertySet.IdOnly);
                view.PropertySet.Add(FolderSchema.DisplayName);
                // Shallow traversal looks only at immediate children of the root, so nested
                // folders with the same name are not found.
                view.Traversal = FolderTraversal.Shallow;

                Folder folder = null;
                bool found = false;
                FindFoldersResults findFolderResults;

                do
                {
                    findFolderResults = exchService.FindFolders(WellKnownFolderName.MsgFolderRoot, view);

                    foreach (Folder folder1 in findFolderResults)
                    {
                        // Case-insensitive comparison through ToLower, so "conversation history"
                        // matches a folder shown as "Conversation History".
                        if (folder1.DisplayName.ToLower().Equals(searchName.ToLower()))
                        {
                            // Load fills in the remaining properties of the matched folder before
                            // it is returned.
                            folder1.Load();
                            folder = folder1;
                            found = true;
                            logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFolder by name: ", folder1.DisplayName));
                        }
                    }
                    // Moves to the next page, for example offsets 0, 50 and then 100. Paging stops
                    // after the page where a match was found or when the server reports no more
                    // results.
                    view.Offset += MAXSEARCHSIZE;

                } while ((findFolderResults.MoreAvailable) && (!found));
                // Null when no child of the root has the name.
                return folder;
            }
            catch (ServiceLocalException sex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFolder ( ServiceLocalException: " + sex.Message));
                return null;
            }
            catch (ServiceRemoteException rex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFolder ServiceLocalException: " + rex.Message));
                return null;
            }
        }

        /// <summary>
        ///  utility method for searching folder by name using custom made business specific IPF notation
        /// </summary>
        /// <param name="folderClass"></param>
        /// <returns></returns>
        internal Folder FindFirstFolderOfClass(string folderClass)
        {
            if (String.IsNullOrEmpty(folderClass))
            {
                throw new ArgumentException("Folder class cannot be both null or empty");
            }
            try
            {
                FolderView view = new FolderView(MAXSEARCHSIZE, 0);

                view.PropertySet = new PropertySet(BasePropertySet.IdOnly);
                view.PropertySet.Add(FolderSchema.FolderClass);
                view.Traversal = FolderTraversal.Shallow;

                FindFoldersResults findFolderResults;

                do
                {
                    findFolderResults = exchService.FindFolders(WellKnownFolderName.MsgFolderRoot, view);

                    foreach (Folder folder in findFolderResults)
                    {
                        // Exact, case-sensitive comparison of the folder class string.
                        if (folder.FolderClass == folderClass)
                        {
                            folder.Load();
                            logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFirstFolderOfClass found: ", folder.DisplayName));
                            // Returns on the first match, so later pages are not requested.
                            return folder;
                        }
                    }
                    view.Offset += MAXSEARCHSIZE;
                } while (findFolderResults.MoreAvailable);
            }
            catch (ServiceLocalException sex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFirstFolderOfClass ServiceLocalException: " + sex.Message));
            }
            catch (ServiceRemoteException rex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFirstFolderOfClass ServiceLocalException: " + rex.Message));
            }
            // Reached when no folder matches or when an EWS exception was logged.
            return null;
        }

        /// <summary>
        ///  used for searching specific default mailbox folder
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal Folder FindFolder(WellKnownFolderName id)
        {
            try
            {
                // Binds directly to a well-known mailbox folder by id without a name search.
                return Folder.Bind(exchService, id);
            }
            catch (ServiceLocalException sex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFolder ServiceLocalException: " + sex.Message));
                return null;
            }
            catch (ServiceRemoteException rex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFolder ServiceLocalException: " + rex.Message));
                return null;
            }
        }

        internal Folder FindDefaultConversationHistoryFolder(ExchangeVersion version)
        {
            Folder folder = null;
            try
            {
                // Exchange 2013 has a well-known ConversationHistory folder, so no name or class
                // search is done for that version.
                if (version == ExchangeVersion.Exchange2013)
                {
                    return FindFolder(WellKnownFolderName.ConversationHistory);
                }

                folder = FindFolder(CHFOLDER_DEFAULT);
                if (folder == null)
                {
                    // Falls back to the first root child whose class is
                    // IPF.Note.Microsoft.Conversation when no folder has the default name.
                    return FindFirstFolderOfClass(CHFOLDER_CLASS);
                }
            }
            catch (ServiceLocalException sex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFolder ServiceLocalException: " + sex.Message));
                folder = null;
            }
            catch (ServiceRemoteException rex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "FindFolder ServiceLocalException: " + rex.Message));
                folder = null;
            }
            // Holds the name-lookup result when it was found, or null after a logged exception.
            return folder;
        }

        private Folder CreateFolder(string folderName)
        {
            if (String.IsNullOrEmpty(folderName))
            {
                throw new ArgumentException("Folder name cannot be null or empty");
            }
            try
            {
                Folder folder = new Folder(exchService);
                folder.DisplayName = folderName;
                folder.FolderClass = CHFOLDER_CLASS;
                // Saved under the message folder root, the same parent that FindFolder and
                // FindFirstFolderOfClass search.
                folder.Save(WellKnownFolderName.MsgFolderRoot);

                return folder;
            }
            catch (ServiceLocalException sex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "CreateFolder ServiceLocalException: " + sex.Message));
                // Null tells SetFolder that the folder could not be created.
                return null;

            }
            catch (ServiceRemoteException rex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "CreateFolder ServiceLocalException: " + rex.Message));
                return null;
            }
        }
    }
}
