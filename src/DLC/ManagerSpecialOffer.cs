using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SimpleJSON;

namespace DLC
{
    /// <summary>The special offers the game has kept (URLManager.SpecialOffersPath, XML).</summary>
    public class ManagerSpecialOffer
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ManagerSpecialOffer));
        private static ManagerSpecialOffer _instance;
        private string _path;

        public List<SpecialOffer> Offers = new List<SpecialOffer>();

        /// <summary>The kept offers, read back from storage on first use (a new storage folder reads again).</summary>
        public static ManagerSpecialOffer Instance
        {
            get
            {
                string path = URLManager.SpecialOffersPath;
                if (_instance == null || _instance._path != path)
                {
                    _instance = new ManagerSpecialOffer();
                    if (File.Exists(path))
                    {
                        using (Stream stream = new FileStream(path, FileMode.Open))
                        {
                            _instance = (ManagerSpecialOffer)serializer.Deserialize(stream);
                        }
                    }
                    _instance._path = path;
                }
                return _instance;
            }
        }

        /// <summary>The first kept offer running now, or null.</summary>
        public SpecialOffer ActiveOffer { get { return Offers.FirstOrDefault(o => o.IsActive); } }

        /// <summary>Keeps the offers of the server's offers.json (a JSON array of offers) in place of the kept ones.</summary>
        public void Update(JSONArray nodes)
        {
            Offers = nodes.Select(node => new SpecialOffer(node)).ToList();
            using (Stream stream = new FileStream(_path, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }
    }
}
