/*
 * Abstract root whose subclass returns the negative, positive and detentions behaviour
 * sub-gateways.
 */
using FrogExtractorLibrary.Gateways.Behaviour;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class BehaviourGateway
    {
        public abstract NegativeGateway Negative();
        public abstract PositiveGateway Positive();
        public abstract DetentionsGateway Detentions();
    }
}
