/*
 * Converts between the content JSON text and a Content. Parse reads sets, backgrounds, sections,
 * applications and networks, in that order, into the target's dictionaries. Write builds the same
 * shape back from a Content. ContentLoader sends both stored and fetched text through Parse and
 * saves the live store with Write, so the two must stay in step for a saved store to read back.
 * Parse adds to the target without clearing it and overwrites entries by key.
 */
using System;
using System.Linq;
using Ads;
using DLC.Scam;
using SimpleJSON;

namespace DLC.Marshalling
{
    /// <summary>
    /// Reads and writes the content JSON:
    /// {"sets":[{"alias","name_key","type","opened","status"?,"pictures":[{"name"}]}], "backgrounds":[{"name"}],
    ///  "sections":[{"name","sets":[alias]}], "applications":[{"package","priority","texture","market_url","rewarded"?}],
    ///  "networks":{key:{"weight"}}}. "status" and "rewarded" are written only by the content store.
    /// </summary>
    public static class ContentStoreParser
    {
        /// <summary>Adds the text's content to target (replacing entries with the same key) and returns target.</summary>
        public static Content Parse(string text, Content target)
        {
            // Nothing here catches a parse failure: ContentLoader.Fetch wraps its call in a
            // try/catch, while ContentLoader.Init lets the failure propagate.
            JSONNode root = JSON.Parse(text);
            foreach (JSONNode node in root["sets"].AsArray)
            {
                // Enum.Parse is case-sensitive and throws on an unknown name, so "type" and
                // "status" must match the member names that Write produces with ToString.
                var set = new PictureSet
                {
                    Alias = node["alias"],
                    NameKey = node["name_key"],
                    PictureSetType = (PictureSetType)Enum.Parse(typeof(PictureSetType), node["type"]),
                    PackageOpened = node["opened"].AsBool,
                    Status = node["status"] == null ? PictureSetStatus.NOT_DOWNLOADED : (PictureSetStatus)Enum.Parse(typeof(PictureSetStatus), node["status"])
                };
                foreach (JSONNode picture in node["pictures"].AsArray)
                {
                    // The index is the count before the add, so pictures are numbered 0, 1, 2 in
                    // array order; the third entry gets index 2, as GetPictureByAliasAndIndex
                    // expects.
                    set.Pictures.Add(new Picture(set.Alias, picture["name"], set.Pictures.Count));
                }
                // A repeated alias replaces the earlier set, including one already in target, so
                // PackageOpened comes from the text, unlike in Content.AddPrepackagedPictureSet.
                target.PictureSets[set.Alias] = set;
            }
            foreach (JSONNode node in root["backgrounds"].AsArray)
            {
                target.GameBackgrounds[node["name"]] = new Background(node["name"]);
            }
            foreach (JSONNode node in root["sections"].AsArray)
            {
                var section = new StoreSection { Name = node["name"] };
                // Sections keep only aliases, and nothing checks that each alias names a parsed
                // set.
                section.Sets.AddRange(node["sets"].AsArray.Select(alias => (string)alias));
                target.StoreSections[section.Name] = section;
            }
            foreach (JSONNode node in root["applications"].AsArray)
            {
                var app = new ApplicationInfo(node["package"], node["priority"].AsInt, node["texture"], node["market_url"]) { Rewarded = node["rewarded"].AsBool };
                // Entries are keyed by package name, so a repeated package keeps only its last
                // entry.
                target.ApplicationSections[app.PackageName] = app;
            }
            JSONClass networks = root["networks"].AsObject;
            foreach (var network in networks)
            {
                // Only "weight" is read from each network object, and the object's keys become the
                // network keys.
                target.Networks[network.Key] = new NetworkInfo { weight = network.Value["weight"].AsDouble };
            }
            // The instance passed in is returned, so a caller can create and fill it in one
            // expression.
            return target;
        }

        public static string Write(Content content)
        {
            var root = new JSONClass();
            var sets = new JSONArray();
            // Output order follows dictionary enumeration; Parse does not depend on that order
            // because it keys every entry again.
            foreach (PictureSet set in content.PictureSets.Values)
            {
                var node = new JSONClass();
                node["alias"] = set.Alias;
                node["name_key"] = set.NameKey;
                node["type"] = set.PictureSetType.ToString();
                node["opened"] = set.PackageOpened;
                // Status is written as its enum name, so a reload restores it instead of falling
                // back to NOT_DOWNLOADED.
                node["status"] = set.Status.ToString();
                var pictures = new JSONArray();
                foreach (Picture picture in set.Pictures)
                {
                    var pictureNode = new JSONClass();
                    pictureNode["name"] = picture.Name;
                    pictures.Add(pictureNode);
                }
                node["pictures"] = pictures;
                sets.Add(node);
            }
            root["sets"] = sets;
            var backgrounds = new JSONArray();
            foreach (Background background in content.GameBackgrounds.Values)
            {
                var node = new JSONClass();
                node["name"] = background.Name;
                backgrounds.Add(node);
            }
            root["backgrounds"] = backgrounds;
            var sections = new JSONArray();
            foreach (StoreSection section in content.StoreSections.Values)
            {
                var node = new JSONClass();
                node["name"] = section.Name;
                var aliases = new JSONArray();
                section.Sets.ForEach(alias => aliases.Add(alias));
                node["sets"] = aliases;
                sections.Add(node);
            }
            root["sections"] = sections;
            var applications = new JSONArray();
            foreach (ApplicationInfo app in content.ApplicationSections.Values)
            {
                var node = new JSONClass();
                node["package"] = app.PackageName;
                node["priority"] = app.Priority;
                node["texture"] = app.TexturePath;
                node["market_url"] = app.MarketUrl;
                // Writing rewarded keeps a paid reward across a reload, which
                // ApplicationsRewardExists checks.
                node["rewarded"] = app.Rewarded;
                applications.Add(node);
            }
            root["applications"] = applications;
            var networks = new JSONClass();
            foreach (var network in content.Networks)
            {
                var node = new JSONClass();
                node["weight"] = network.Value.weight;
                networks[network.Key] = node;
            }
            root["networks"] = networks;
            return root.SaveToJSON(true);
        }
    }
}
