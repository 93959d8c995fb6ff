/*
 * Stores per-picture progress as XML on disk. Each package, keyed by alias, holds entries per
 * picture index with the best mode reached in normal play and with rotation. GameProgressState
 * finds or appends the package, PackageProgress finds or pads the picture entries, and
 * PictureProgress keeps the maxima. Adds save the whole file straight away, as do removes that
 * find their package. Load reads the file, or creates and saves an empty state when none exists.
 */
using System;
using GameProgress;

using System.IO;
using System.Xml.Serialization;
using DLC;
using UnityEngine;


namespace GameProgress
{
    [XmlType]
    [XmlInclude(typeof(PictureProgress))]
    public class PackageProgress
    {
        [XmlAttribute("id")]
        public string alias;

        /// <summary>
        /// Starts as an empty array, not null, so the loops below work on a fresh package.
        /// </summary>
        [XmlArray("Pictures"), XmlArrayItem("Element")]
        public PictureProgress[] pictures = new PictureProgress[0];

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to rebuild objects on load.
        /// </summary>
        public PackageProgress()
        {
            
        }

        public PackageProgress(string alias)
        {
            this.alias = alias;
        }


        /// <summary>
        /// One value per stored entry in array order, not by picture index; unrecorded modes read
        /// -1.
        /// </summary>
        public int[] CollectProgress( bool rotation )
        {
            var p = new int[pictures.Length];

            for (int i = 0; i < pictures.Length; i++)
            {
                p[i] = rotation ? pictures[i].rotationProgress : pictures[i].normalProgress;
            }

            return p;
        }


        public void AddProgress( int index, int mode, bool rotation )
        {
            Debug.Log(string.Format( "AddProgress: {0} {1} {2} {3}", alias, index, mode, rotation ));

            // Updates the existing entry, or pads the array up to index and updates the new one.
            var i = findPictureIndex( index );

            PictureProgress p = i > -1 ? pictures[i] : AddPicture( index );
            p.AddProgress( mode, rotation );
        }

        public void RemoveProgress( int index )
        {
            // Walks from the end, so removing an entry shifts down only entries already checked.
            for (int i = pictures.Length - 1; i >= 0; i--)
            {
                if(pictures[i].index == index)
                {
                    ArrayWizard.RemoveAt( ref pictures, i );
                }
            }

        }

        /// <summary>
        /// Pads the array with fresh entries up to index, keeping existing ones in place; adding
        /// index 3 to a two-entry array gives entries 0, 1, 2 and 3. Only indexes not held yet get
        /// an entry, so after a removal left a gap no entry is dropped or doubled.
        /// </summary>
        public PictureProgress AddPicture( int index )
        {
            Debug.Log( "Add: " + index );

            for (int i = 0; i <= index; i++)
            {
                if (findPictureIndex( i ) == -1)
                {
                    Array.Resize( ref pictures, pictures.Length + 1 );
                    pictures[pictures.Length - 1] = new PictureProgress( i );
                }
            }

            // The loop has added index if it was missing, so the lookup succeeds for any
            // non-negative index. A negative index skips the loop, and the lookup then returns -1
            // and the array access throws.
            return pictures[findPictureIndex( index )];
        }

        /// <summary>
        /// Returns the array position of the first entry whose index field matches, or -1. That
        /// position differs from the picture index once entries were removed or added out of order.
        /// </summary>
        int findPictureIndex( int index )
        {
            var i = -1;

            for (int k = 0; k < pictures.Length; k++)
            {
                if (pictures[k].index == index)
                {
                    i = k;
                    break;
                }
            }

            return i;
        }
    }

    [XmlType]
    public class PictureProgress
    {
        [XmlAttribute]
        public int index;
        /// <summary>
        /// Not written to the file.
        /// </summary>
        [XmlIgnore]
        public int DefaultValue = -1;

        /// <summary>
        /// -1 marks a mode never reached.
        /// </summary>
        [XmlElement( "N" )]
        public int normalProgress = -1;

        [XmlElement( "R" )]
        public int rotationProgress = -1;

        public PictureProgress()
        {
            
        }

        public PictureProgress( int id )
        {
            index = id;
        }

        /// <summary>
        /// Keeps the best mode: normal progress always rises to mode, rotation progress only for
        /// rotated play. With normal 2 and rotation -1, adding mode 1 rotated leaves normal at 2
        /// and sets rotation to 1.
        /// </summary>
        public void AddProgress( int mode, bool rotation )
        {
            normalProgress = Mathf.Max( mode, normalProgress );

            if (rotation)
            {
                rotationProgress = Mathf.Max( mode, rotationProgress );
            }
        }
    }

    [XmlRoot( "GameProgressState" )]
    [XmlInclude( typeof( PackageProgress ) )]
    [XmlInclude( typeof( PictureProgress ) )]
    public class GameProgressState
    {
        [XmlArray( "Packages" ), XmlArrayItem( "Package" )]
        public PackageProgress[] packages = new PackageProgress[0];


        /// <summary>
        /// Both are set once per process; the serializer is built for this type and reused by every
        /// Save and Load.
        /// </summary>
        static string path = URLManager.ProgressStoragePath;
        static XmlSerializer serializer = new XmlSerializer( typeof(GameProgressState) );


        public GameProgressState()
        {

        }

        // Save the game state to disk
        public void Save()
        {
            Debug.Log( path );

            // FileMode.Create replaces any earlier file, so each save writes the full state.
            using (Stream stream = new FileStream( path,
                FileMode.Create ))
            {
                serializer.Serialize( stream, this );
            }
        }

        // Load the game state from disk
        public static GameProgressState Load()
        {
            GameProgressState temp;

            // Malformed XML makes Deserialize throw InvalidOperationException, and nothing here
            // catches it.
            if (File.Exists( path ))
            {
                using (Stream stream = new FileStream( path,
                FileMode.Open ))
                {
                    temp = serializer.Deserialize( stream ) as GameProgressState;
                }
            }
            else
            {
                // A first run writes the empty state at once, so the file exists for later loads.
                temp = new GameProgressState();
                temp.Save();
            }


            return temp;
        }

        public void AddProgress( string alias, int index, int mode, bool rotation )
        {
            Debug.Log( string.Format( "AddProgress: {0} {1} {2} {3}", alias, index, mode, rotation ) );

            var i = findPackageIndex( alias );

            // A package is created on its first progress.
            PackageProgress p = i > -1 ? packages[i] : AddPackage( alias );
            p.AddProgress( index, mode, rotation );

            Save();
        }

        /// <summary>
        /// An unknown alias changes nothing and writes nothing.
        /// </summary>
        public void RemoveProgress(string alias, int index )
        {
            var i = findPackageIndex( alias );

            if (i != -1)
            {
                packages[i].RemoveProgress( index );
                Save();
            }
        }

        /// <summary>
        /// Appends without checking for an existing alias; AddProgress calls it only after
        /// findPackageIndex returned -1.
        /// </summary>
        public PackageProgress AddPackage( string alias )
        {
            Debug.Log( "Add: " + alias );

            var p = new PackageProgress( alias );

            PackageProgress[] temp = new PackageProgress[packages.Length + 1];

            for (int i = 0; i < packages.Length; i++)
            {
                temp[i] = packages[i];
            }

            temp[temp.Length - 1] = p;

            packages = temp;

            return temp[temp.Length-1];
        }

        /// <summary>
        /// Ordinal string comparison; returns the first match or -1.
        /// </summary>
        int findPackageIndex( string alias )
        {
            var i = -1;

            for (int k = 0; k < packages.Length; k++)
            {
                if (packages[k].alias == alias)
                {
                    i = k;
                    break;
                }
            }

            return i;
        }

        /// <summary>
        /// A missing package or picture gives a fresh PictureProgress with both modes -1, not null,
        /// so callers can read it directly.
        /// </summary>
        public PictureProgress GetProgress( string alias, int index )
        {
            var i = findPackageIndex( alias );

            if (i == -1)
            {
                return new PictureProgress();
            }

            // This alias is searched by the index field. Other packages use index as the array
            // position, which holds only while entries sit in index order, as AddPicture appends
            // them from an empty array.
            if(alias == "MyImages")
            {
                var pictureIndex = Array.FindIndex( packages[i].pictures, x => x.index == index );
                return pictureIndex == -1 ? new PictureProgress() : packages[i].pictures[pictureIndex];
            }

            return packages[i].pictures.Length <= index ? new PictureProgress() : packages[i].pictures[index];
        }

        public int[] CollectProgress(string alias, bool rotation )
        {
            var i = findPackageIndex( alias );

            if (i > -1)
            {
                return packages[i].CollectProgress( rotation );
            }

            // An unknown alias gives an empty array.
            return new int[0];
        }
    }
}
