/*
 * Reads rooms for a school from PASS: _Has returns true, and _Extract fetches the school-prefixed
 * _AD_ROOM_DETAILS view through the cached Client and turns each row into a Room.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Gateways;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;
using System.Data;

namespace PASSExtractorLibrary.Gateways
{
    public class RoomsGateway : FrogExtractorLibrary.Gateways.RoomsGateway
    {
        private static RoomsGateway instance;
        private Controller controller;

        private RoomsGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static RoomsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new RoomsGateway(controller);
            }

            return instance;
        }
        
        protected override bool _Has()
        {
            return true;
        }

        protected override List<Room> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            // RunView prefixes the school code, so school ABC reads [ABC_AD_ROOM_DETAILS]; a
            // connection or query error propagates to the caller.
            DataTable data = ClientFactory.Instance().Build(school).RunView("_AD_ROOM_DETAILS");

            List<Room> rooms = new List<Room>();

            // An empty view gives an empty list.
            foreach (DataRow row in data.Rows)
            {
                Room room = new Room();

                // Each value goes through ToString, so a database NULL becomes an empty string
                // rather than null.
                room.Id = row["ROOM_ID"].ToString();
                room.Code = row["CODE"].ToString();
                // DESCRIPTION fills both Name and Description.
                room.Name = row["DESCRIPTION"].ToString();
                room.Description = row["DESCRIPTION"].ToString();

                rooms.Add(room);
            }

            return rooms;
        }
    }
}
