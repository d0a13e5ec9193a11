/*
 * Keeps stats in a JSON file. The constructor reads the file, falls back to fresh stats when it is
 * missing or holds invalid JSON, and passes the result to the callback before returning.
 * UpdateStats only marks the data dirty. StoreStats writes the stats it is given, and only if
 * something was marked since the last write.
 */
using System.IO;
using Newtonsoft.Json;

public class FileStatsStorage : IStatsStorage
{
    private readonly string _filePath;

    private bool _isDataDirty;

    public FileStatsStorage(string filePath, StatsStorageEventHandler statsReceivedCallback)
    {
        _filePath = filePath;

        DataObjectStats stats;
        if (File.Exists(filePath))
        {
            try
            {
                stats = JsonConvert.DeserializeObject<DataObjectStats>(File.ReadAllText(_filePath));
            }
            catch (JsonException)
            {
                stats = new DataObjectStats();
            }
        }
        else
        {
            stats = new DataObjectStats();
        }
        statsReceivedCallback?.Invoke(stats);
    }

    public void UpdateStats(DataObjectStats stats)
    {
        _isDataDirty = true;
    }

    public void StoreStats(DataObjectStats stats)
    {
        if (_isDataDirty)
        {
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(stats));
            _isDataDirty = false;
        }
    }
}
