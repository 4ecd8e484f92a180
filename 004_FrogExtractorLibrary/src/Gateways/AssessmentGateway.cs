/*
 * Abstract root grouping five assessment sub-gateways; a subclass picks the concrete aspects,
 * documents, results, resultsets and groups gateways to return.
 */
using FrogExtractorLibrary.Gateways.Assessment;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class AssessmentGateway
    {
        public abstract AspectsGateway Aspects();
        public abstract Assessment.DocumentsGateway Documents();
        public abstract ResultsGateway Results();
        public abstract ResultsetsGateway Resultsets();
        public abstract Assessment.GroupsGateway Groups();
    }
}
