// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// transactions track their status and report (or, rolled back, remove) the elements added while they
// ran; failure messages, copy-paste options and element copies keep the values they are given.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, Committed, RolledBack }

    /// <summary>
    /// Tracks its status. One left open is rolled back when disposed, which removes the elements added
    /// under it; other changes are not undone.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        internal readonly List<ElementId> AddedIds = new List<ElementId>();

        public Transaction(Document document, string name)
        {
            _document = document;
            Name = name;
        }

        public string Name { get; }
        public TransactionStatus GetStatus() { return _status; }

        public TransactionStatus Start()
        {
            AddedIds.Clear();
            _document.OpenTransaction = this;
            return _status = TransactionStatus.Started;
        }

        /// <summary>
        /// Ends the transaction: the updaters triggered by the elements it added run, then the application's
        /// DocumentChanged is raised with them.
        /// </summary>
        public TransactionStatus Commit()
        {
            if (_document.OpenTransaction == this) _document.OpenTransaction = null;
            _status = TransactionStatus.Committed;
            UpdaterRegistry.Execute(_document, AddedIds);
            _document.Application.RaiseDocumentChanged(new List<ElementId>(AddedIds));
            return _status;
        }

        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            _failureHandlingOptions = options;
            return Commit();
        }

        public FailureHandlingOptions GetFailureHandlingOptions() { return _failureHandlingOptions; }
        public void SetFailureHandlingOptions(FailureHandlingOptions options) { _failureHandlingOptions = options; }

        public void Dispose()
        {
            if (_document.OpenTransaction == this) _document.OpenTransaction = null;
            if (_status != TransactionStatus.Started) return;
            _status = TransactionStatus.RolledBack;
            AddedIds.ForEach(_document.Delete);
        }
    }

    public class FailureHandlingOptions
    {
        internal FailureHandlingOptions() { }

        internal IFailuresPreprocessor FailuresPreprocessor { get; private set; }
        internal bool ClearAfterRollback { get; private set; }

        public void SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { FailuresPreprocessor = preprocessor; }
        public void SetClearAfterRollback(bool clear) { ClearAfterRollback = clear; }
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue, WaitForUserInput }

    public enum FailureSeverity { Warning, Error }

    public class FailureDefinitionId
    {
        public FailureDefinitionId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
    }

    public static class BuiltInFailures
    {
        public static class CopyPasteFailures
        {
            public static readonly FailureDefinitionId CannotCopyDuplicates = new FailureDefinitionId(new Guid("5b0c1b3e-6f1d-4a53-9d55-0a8c2f6e4c11"));
        }
    }

    /// <summary>
    /// The stand-in raises no failures of its own; a host or test hands the messages in.
    /// </summary>
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _messages;

        public FailuresAccessor(IEnumerable<FailureMessageAccessor> messages)
        {
            _messages = new List<FailureMessageAccessor>(messages);
        }

        public IList<FailureMessageAccessor> GetFailureMessages() { return new List<FailureMessageAccessor>(_messages); }

        public void DeleteWarning(FailureMessageAccessor message) { _messages.Remove(message); }
    }

    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId _id;
        private readonly string _description;
        private readonly FailureSeverity _severity;

        public FailureMessageAccessor(FailureDefinitionId id, string description, FailureSeverity severity)
        {
            _id = id;
            _description = description;
            _severity = severity;
        }

        public FailureDefinitionId GetFailureDefinitionId() { return _id; }
        public string GetDescriptionText() { return _description; }
        public FailureSeverity GetSeverity() { return _severity; }
    }

    public enum DuplicateTypeAction { UseDestinationTypes }

    public class DuplicateTypeNamesHandlerArgs { }

    public interface IDuplicateTypeNamesHandler
    {
        DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
    }

    public class CopyPasteOptions
    {
        internal IDuplicateTypeNamesHandler DuplicateTypeNamesHandler { get; private set; }

        public void SetDuplicateTypeNamesHandler(IDuplicateTypeNamesHandler handler) { DuplicateTypeNamesHandler = handler; }
    }

    public static class ElementTransformUtils
    {
        /// <summary>
        /// Copies the elements with the values they hold into the target document. Nothing is moved (no
        /// geometry) and references held in values, such as a schedule field's parameter id, are not remapped.
        /// </summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy,
            Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            var copied = new List<ElementId>();
            foreach (ElementId id in elementsToCopy)
            {
                Element element = sourceDocument.GetElement(id);
                if (element != null)
                    copied.Add(element.CopyInto(destinationDocument, element.Name).Id);
            }
            return copied;
        }
    }
}
