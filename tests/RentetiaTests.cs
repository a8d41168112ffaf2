/*
 * Integration tests for the rentetia repositories, migrations, settings and validation helpers.
 * xUnit builds one DatabaseTest instance per test, and each writes a fresh temporary database path
 * into the single saved setting and migrates it. Repositories and DocumentContext used afterwards
 * then open that file. The path is process-wide saved state, so these tests rely on running one at
 * a time. The validation tests need no database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using rentetia.Migrations;
using rentetia.models;
using rentetia.plugin;
using rentetia.repository;
using rentetia.utils;
using Xunit;

namespace tests
{
    /// <summary>
    /// A test on the database, skipped where no SQLite native library serves the process.
    /// </summary>
    public class DatabaseFactAttribute : FactAttribute
    {
        public DatabaseFactAttribute()
        {
            // On any other architecture, including a 32-bit process on a 64-bit machine, every
            // test using this attribute is reported as skipped rather than failed.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "SQLite.Interop.dll is served for x64 only";
        }
    }

    /// <summary>
    /// Each test points the plug-in setting at a fresh database file and brings it up to the schema.
    /// </summary>
    public abstract class DatabaseTest
    {
        /// <summary>
        /// Field initializers run before the constructor sets the path. The tests still work, so
        /// the repositories must read the path when called, not when built.
        /// </summary>
        protected readonly DocumentsRepository documents = new DocumentsRepository();
        protected readonly AttachmentsRepository attachments = new AttachmentsRepository();
        protected readonly PropertiesRepository properties = new PropertiesRepository();

        protected DatabaseTest()
        {
            // A GUID file name keeps each test's database apart, e.g. %TEMP%\<guid>.db.
            // updateDatabase then builds the schema in that new file.
            useDatabase(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            AutomaticUpdater.updateDatabase();
        }

        protected static void useDatabase(string path)
        {
            SettingsDefinition settings = new SettingsDefinition();
            // Single requires the settings to expose exactly one property and throws otherwise.
            // save makes the new value visible to later repository calls and contexts.
            settings.getProperties().Single().Value = path;
            settings.save();
        }

        protected Document insert(Document document, string name, Document parent)
        {
            document.Name = name;
            document.Parent = parent;
            // Tests read DocumentID right after this call, so insert must fill the generated key
            // into this same object, which is returned for chaining.
            documents.insert(document);
            return document;
        }
    }

    public class ConsoleStartTests : DatabaseTest
    {
        [DatabaseFact]
        public void UpdateKeepsAnExistingDatabaseAndTheContextListsItsDocuments()
        {
            insert(documents.create(), "umowa", null);

            // A second migration over a file that already holds the schema and a row must leave
            // the row in place.
            AutomaticUpdater.updateDatabase();

            using (DocumentContext context = new DocumentContext())
            {
                // The context is opened directly, so this also checks that a context reads the
                // saved path.
                Assert.Equal(new[] { "umowa" }, context.Documents.Select(d => d.Name).ToArray());
            }
        }
    }

    public class DocumentsRepositoryTests : DatabaseTest
    {
        [DatabaseFact]
        public void CreateGivesDocumentFolderAndParentFolderDefaults()
        {
            Document document = documents.create();
            Document folder = documents.createFolder();
            Document parentEntry = documents.createParentFolder(7);

            // A plain document starts as type 1, version 1, not a folder, with no attachments. A
            // folder is type 2. The parent-folder entry is type 3, named [...], and carries the id
            // it was given. A null id becomes 0.
            Assert.Equal(new object[] { 1, 1, false, 0 }, new object[] { document.Type, document.Version, document.IsFolder, document.Attachments.Count });
            Assert.True(Guid.TryParse(document.Guid, out _));
            Assert.Equal(new object[] { 2, true }, new object[] { folder.Type, folder.IsFolder });
            Assert.Equal(new object[] { 3, true, "[...]", 7 }, new object[] { parentEntry.Type, parentEntry.IsFolder, parentEntry.Name, parentEntry.DocumentID });
            Assert.Equal(0, documents.createParentFolder(null).DocumentID);
        }

        [DatabaseFact]
        public void ListsGiveTheDocumentsOfAFolderTheRootAndTheFolders()
        {
            Document folder = insert(documents.createFolder(), "akta", null);
            // Tree: akta at the root holds 2024 and faktura, and notatka also sits at the root.
            Document subfolder = insert(documents.createFolder(), "2024", folder);
            insert(documents.create(), "faktura", folder);
            insert(documents.create(), "notatka", null);

            // list with an id gives that folder's direct children; with null it gives the root
            // entries. Names are sorted here, so the repository's own order doesn't matter.
            Assert.Equal(new[] { "2024", "faktura" }, documents.list(folder.DocumentID).Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(new[] { "akta", "notatka" }, documents.list(null).Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(4, documents.listAll().Count);
            // listAllFolders(false) returns folders at any depth; with true only akta, the folder
            // at the root, remains.
            Assert.Equal(new[] { "2024", "akta" }, documents.listAllFolders(false).Select(d => d.Name).OrderBy(n => n));
            Assert.Equal("akta", documents.listAllFolders(true).Single().Name);
            Assert.Equal("akta", documents.findById(subfolder.DocumentID).Parent.Name);
        }

        [DatabaseFact]
        public void UpdateAndMovesChangeTheStoredDocument()
        {
            Document folder = insert(documents.createFolder(), "akta", null);
            Document subfolder = insert(documents.createFolder(), "2024", folder);
            Document document = insert(documents.create(), "faktura", null);

            document.Name = "faktura 1";
            documents.update(document.DocumentID, document);
            documents.moveDocumentToFolder(document, subfolder);
            Assert.Equal("2024", documents.findById(document.DocumentID).Parent.Name);

            // moveDocumentToParentFolder moves the document to the parent of the folder given,
            // here from 2024 up to akta. The name saved earlier by update survives both moves.
            documents.moveDocumentToParentFolder(document, subfolder);
            Document moved = documents.findById(document.DocumentID);
            Assert.Equal(new object[] { "faktura 1", "akta" }, new object[] { moved.Name, moved.Parent.Name });

            // Given a root folder, whose parent is null, the document ends up at the root with no
            // Parent.
            documents.moveDocumentToParentFolder(document, folder);
            Assert.Null(documents.findById(document.DocumentID).Parent);
        }

        [DatabaseFact]
        public void DeleteRemovesTheAttachmentsFirstAndThrowsForAnUnknownId()
        {
            Document document = insert(documents.create(), "faktura", null);
            Attachment attachment = attachments.create();
            attachment.DocumentID = document.DocumentID;
            attachments.insert(attachment);

            documents.delete(document.DocumentID);

            Assert.Null(documents.findById(document.DocumentID));
            // Assert.Throws matches the exact type, so both repositories must throw
            // System.Exception itself for an unknown id. The attachment being gone shows that
            // deleting the document removed it too.
            Assert.Throws<Exception>(() => attachments.delete(attachment.AttachmentID));
            Assert.Throws<Exception>(() => documents.delete(document.DocumentID));
        }
    }

    public class AttachmentsRepositoryTests : DatabaseTest
    {
        [DatabaseFact]
        public void InsertLinksTheAttachmentOnlyToAnExistingDocument()
        {
            Document document = insert(documents.create(), "faktura", null);
            Attachment linked = attachments.create();
            linked.DocumentID = document.DocumentID;
            Attachment unlinked = attachments.create();

            attachments.insert(linked);
            // An attachment with no document is still accepted and keeps DocumentID 0.
            attachments.insert(unlinked);

            Assert.Equal(linked.AttachmentID, documents.findById(document.DocumentID).Attachments.Single().AttachmentID);
            Assert.Equal(0, unlinked.DocumentID);
        }

        [DatabaseFact]
        public void UpdateMovesTheAttachmentAndDeleteRemovesIt()
        {
            Document first = insert(documents.create(), "faktura", null);
            Document second = insert(documents.create(), "umowa", null);
            Attachment attachment = attachments.create();
            attachment.DocumentID = first.DocumentID;
            attachments.insert(attachment);

            attachment.DocumentID = second.DocumentID;
            // Changing DocumentID and calling update moves the attachment; both documents are
            // reloaded to check each side.
            attachments.update(attachment);
            Assert.Empty(documents.findById(first.DocumentID).Attachments);
            Assert.Single(documents.findById(second.DocumentID).Attachments);

            attachments.delete(attachment.AttachmentID);
            Assert.Empty(documents.findById(second.DocumentID).Attachments);
            Assert.Throws<Exception>(() => attachments.delete(attachment.AttachmentID));
        }
    }

    public class PropertiesRepositoryTests : DatabaseTest
    {
        [DatabaseFact]
        public void InsertWithParentListFindAndUpdate()
        {
            Property parent = properties.create();
            properties.insert(parent);
            Property child = properties.create();
            child.Parent = parent;
            properties.insert(child);

            // Both parent and child are listed, so child properties are not filtered out.
            Assert.Equal(2, properties.list().Count);
            Property found = properties.findById(child.PropertyID);
            Assert.Equal(parent.PropertyID, found.Parent.PropertyID);
            Assert.Empty(found.Documents);

            // Clearing Parent on the loaded copy and passing it to update with the child's id
            // detaches the child.
            found.Parent = null;
            properties.update(child.PropertyID, found);
            Assert.Null(properties.findById(child.PropertyID).Parent);
        }
    }

    public class DocumentPropertyRepositoryTests : DatabaseTest
    {
        [DatabaseFact]
        public void AddAndRemoveLinkShowOnBothSides()
        {
            DocumentPropertyRepository links = new DocumentPropertyRepository();
            Document document = insert(documents.create(), "faktura", null);
            Property property = properties.create();
            properties.insert(property);

            // The link shows on both sides, in the document's Properties and the property's
            // Documents, and removing it empties both.
            links.addPropertyToDocument(document.DocumentID, property.PropertyID);
            Assert.Equal(property.PropertyID, documents.findById(document.DocumentID).Properties.Single().PropertyID);
            Assert.Equal(document.DocumentID, properties.findById(property.PropertyID).Documents.Single().DocumentID);

            links.removePropertyFromDocument(document.DocumentID, property.PropertyID);
            Assert.Empty(documents.findById(document.DocumentID).Properties);
            Assert.Empty(properties.findById(property.PropertyID).Documents);
        }
    }

    public class SettingsDefinitionTests : DatabaseTest
    {
        [DatabaseFact]
        public void SavedPathIsShownAndOpenedByTheNextContext()
        {
            string first = new SettingsDefinition().getProperties().Single().Value;
            insert(documents.create(), "faktura", null);
            string second = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

            useDatabase(second);
            // Only the new file needs migrating; the first was migrated in the constructor.
            AutomaticUpdater.updateDatabase();

            Assert.Equal(second, new SettingsDefinition().getProperties().Single().Value);
            // The same repository object now sees the second, empty file, so the path is taken
            // from the settings on each call.
            Assert.Empty(documents.listAll());
            useDatabase(first);
            Assert.Equal("faktura", documents.listAll().Single().Name);
        }
    }

    public class ValidationUtilsTests
    {
        [Fact]
        public void IssueWithoutNameIsInvalidWithAnErrorForName()
        {
            Dictionary<string, string> errors = null;
            Issue issue = new Issue();

            // The ref argument starts null; on failure it is filled with one key per failing
            // property, here Name.
            Assert.False(issue.IsValid(ref errors));
            Assert.Equal("Name", errors.Keys.Single());

            issue.Name = "Zadanie";
            errors = null;
            Assert.True(issue.IsValid(ref errors));
            // On success the dictionary is left null rather than emptied.
            Assert.Null(errors);
        }

        /// <summary>
        /// Kod allows at most two characters, digits only, and Validate always reports one
        /// object-level error.
        /// </summary>
        private class Wpis : IValidatableObject
        {
            [StringLength(2), RegularExpression("[0-9]*")]
            public string Kod { get; set; }

            public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
            {
                yield return new ValidationResult("Wpis bez kodu");
            }
        }

        [Fact]
        public void TwoErrorsOnOnePropertyAndAnObjectErrorAreAllReturned()
        {
            Dictionary<string, string> errors = null;

            Assert.False(new Wpis { Kod = "abc" }.IsValid(ref errors));
            // abc breaks both attributes, so their two messages are joined by a newline under the
            // one key Kod. Validate's error is absent while a property fails.
            Assert.Equal("Kod", errors.Keys.Single());
            Assert.Equal(2, errors["Kod"].Split('\n').Length);

            errors = null;
            // With Kod null both attributes pass, so only Validate's message remains, stored under
            // the empty-string key.
            Assert.False(new Wpis().IsValid(ref errors));
            Assert.Equal("Wpis bez kodu", errors[string.Empty]);
        }
    }
}
