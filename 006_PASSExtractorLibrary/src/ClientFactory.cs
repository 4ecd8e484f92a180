/*
 * Hands out one cached Client per school, keyed by the school's Guid as a string, from a single
 * factory created on the first call to Instance.
 */
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary
{
    public class ClientFactory
    {
        ClientFactory factory;
        private static ClientFactory instance;

        private Dictionary<string, Client> clients = new Dictionary<string, Client>();

        private ClientFactory() { }

        public static ClientFactory Instance()
        {
            if (instance == null)
            {
                instance = new ClientFactory();
            }

            return instance;
        }

        /// <summary>
        /// A second call with the same Guid returns the first Client, which keeps the School object
        /// it was built with, even if a different School object is passed.
        /// </summary>
        public PASSExtractorLibrary.Client Build(School school)
        {
            if (clients.ContainsKey(school.Guid.ToString()) == false)
            {
                PASSExtractorLibrary.Client client = new PASSExtractorLibrary.Client(school);
                clients[school.Guid.ToString()] = client;
            }

            return clients[school.Guid.ToString()];
        }
    }
}
