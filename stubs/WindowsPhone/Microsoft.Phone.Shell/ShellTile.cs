// Stands in for the phone platform types Microsoft.Phone.Shell.ShellTile, ShellTileData and FlipTileData: tiles kept in memory; a pinned tile is recorded in TaskLog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Phone.Shell
{
    public sealed class ShellTile
    {
        private static readonly List<ShellTile> tiles = new List<ShellTile> { new ShellTile(new Uri("/", UriKind.Relative), null) };

        private ShellTile(Uri navigationUri, ShellTileData data)
        {
            NavigationUri = navigationUri;
            Data = data;
        }

        /// <summary>The primary tile first, then the tiles the app created.</summary>
        public static IEnumerable<ShellTile> ActiveTiles
        {
            get { lock (tiles) return tiles.ToArray(); }
        }

        public Uri NavigationUri { get; private set; }

        /// <summary>Not on the phone: the data last given to Create or Update, for the host.</summary>
        public ShellTileData Data { get; private set; }

        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            Create(navigationUri, initialData, false);
        }

        public static void Create(Uri navigationUri, ShellTileData initialData, bool supportsWideTile)
        {
            lock (tiles)
            {
                if (tiles.Any(t => t.NavigationUri.OriginalString == navigationUri.OriginalString))
                    throw new InvalidOperationException("Tiles can only be created once for each navigation URI.");
                tiles.Add(new ShellTile(navigationUri, initialData));
            }
            Microsoft.Phone.Tasks.TaskLog.Record("ShellTile.Create: " + navigationUri + " " + initialData.Title);
        }

        /// <summary>As on the phone, what the new data leaves unset (null) stays as it was.</summary>
        public void Update(ShellTileData data)
        {
            if (Data == null || Data.GetType() != data.GetType())
            {
                Data = data;
                return;
            }
            foreach (PropertyInfo p in data.GetType().GetProperties())
            {
                object value = p.GetValue(data);
                if (value != null) p.SetValue(Data, value);
            }
        }

        public void Delete()
        {
            if (NavigationUri.OriginalString == "/")
                throw new InvalidOperationException("The primary tile cannot be deleted.");
            lock (tiles) tiles.Remove(this);
        }
    }

    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }

    public class FlipTileData : ShellTileData
    {
        public Uri SmallBackgroundImage { get; set; }
        public Uri BackgroundImage { get; set; }
        public Uri BackBackgroundImage { get; set; }
        public Uri WideBackgroundImage { get; set; }
    }
}
