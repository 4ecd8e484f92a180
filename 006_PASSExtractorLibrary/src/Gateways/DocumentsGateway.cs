/*
 * Documents gateway for PASS whose _Has and _HasByStudents both return false, so it reports no
 * document support for a date range or per student. Its categories route returns the categories
 * sub-gateway built with the stored controller. Like the other gateways, it is one instance
 * created on the first Instance call.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Gateways;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary.Gateways.Documents;
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways
{
    public class DocumentsGateway : FrogExtractorLibrary.Gateways.DocumentsGateway
    {
        /// <summary>
        /// Set once in the private constructor and passed to the categories gateway.
        /// </summary>
        Controller controller;
        private static DocumentsGateway instance;

        private DocumentsGateway(Controller controller)
            : base()
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns the cached gateway after the first call, ignoring any different controller
        /// passed later.
        /// </summary>
        public static DocumentsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new DocumentsGateway(controller);
            }

            return instance;
        }

        public override FrogExtractorLibrary.Gateways.Documents.CategoriesGateway Categories()
        {
            return PASSExtractorLibrary.Gateways.Documents.CategoriesGateway.Instance(this.controller);
        }

        protected override bool _Has()
        {
            return false;
        }

        /// <summary>
        /// Returns false separately from _Has, so per-student extraction is reported as unavailable
        /// too.
        /// </summary>
        protected override bool _HasByStudents()
        {
            return false;
        }

        protected override List<Document> _ExtractDocuments(FrogExtractorLibrary.Settings.School school, DateTime from_date, DateTime to_date, List<object> categories, List<object> year_groups)
        {
            throw new NotImplementedException();
        }

        protected override List<Document> _ExtractDocumentsByStudent(FrogExtractorLibrary.Settings.School school, string student_id, DateTime from_date, DateTime to_date, List<string> categories)
        {
            throw new NotImplementedException();
        }

        public override bool SaveDocumentLocally(Document document)
        {
            throw new NotImplementedException();
        }
    }
}
