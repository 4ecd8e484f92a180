/*
 * Base for document sources with two extraction paths that a subclass implements. The date-range
 * path needs a FrogOS end point plus the subclass flag. The per-student path checks only its own
 * subclass flag, whatever the school's end point. Both return the subclass list unchanged, with no
 * de-duplication by Id, and categories and local saving are left to the subclass.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Gateways.Documents;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class DocumentsGateway
    {
        #region validator methods 
        protected abstract bool _Has();
        protected abstract bool _HasByStudents();
        #endregion
        #region endpoint methods
        protected abstract List<Document> _ExtractDocuments(School school, DateTime from_date, DateTime to_date, List<object> categories, List<object> year_groups);
        protected abstract List<Document> _ExtractDocumentsByStudent(School school, string student_id, DateTime from_date, DateTime to_date, List<string> categories);
        #endregion

        public bool Has(School school)
        {
            return school.EndPoint == EndPoint.FrogOS && _Has();
        }

        public List<Document> ExtractDocuments(School school, DateTime from_date, DateTime to_date, List<object> categories, List<object> years)
        {
            if (Has(school))
            {
                return _ExtractDocuments(school, from_date, to_date, categories, years);
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        public List<Document> ExtractDocumentsByStudent(School school, string student_id, DateTime from_date, DateTime to_date, List<string> categories)
        {
            // Unlike ExtractDocuments, no end point test is made here, so a school on any end
            // point is passed through when the subclass reports support.
            if (_HasByStudents())
            {
                return _ExtractDocumentsByStudent(school, student_id, from_date, to_date, categories);
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        public int TestDocuments(School school)
        {
            // Always 0, and neither extraction method is called.
            return 0;
        }

        public abstract CategoriesGateway Categories();

        public abstract bool SaveDocumentLocally(Document document);
    }
}
