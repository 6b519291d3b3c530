// Stand-in for the Xbox One plugin's connected storage: containers kept in memory for this run,
// one per user id and container name, holding the buffers written to them. Operations finish at
// once and call back.
using System.Collections.Generic;

namespace Storage
{
    public enum ConnectedStorageCreationFlags
    {
        None,
        AllowSaveOnLockedUser,
        UnlockContainer,
    }

    public class ContainerContext
    {
    }

    public class DataMap
    {
        internal Dictionary<string, byte[]> buffers = new Dictionary<string, byte[]>();

        public static DataMap Create()
        {
            return new DataMap();
        }

        public void AddOrReplaceBuffer(string name, byte[] data)
        {
            buffers[name] = (byte[])data.Clone();
        }

        public void AddNewBuffer(string name, int size)
        {
            buffers[name] = new byte[size];
        }

        public byte[] GetBuffer(string name)
        {
            byte[] data;
            buffers.TryGetValue(name, out data);
            return data;
        }
    }

    public class CreateConnectedStorageOp
    {
        public delegate void ConnectedStorageInitializedCallback(ConnectedStorage storage, CreateConnectedStorageOp op);

        public bool Success { get; internal set; }
    }

    public class SubmitDataMapUpdatesAsyncOp
    {
        public delegate void UpdateAsyncCallback(ContainerContext storage, SubmitDataMapUpdatesAsyncOp op);
    }

    public class ReadDataMapAsyncOp
    {
        public delegate void ReadAsyncCallback(ContainerContext storage, ReadDataMapAsyncOp op);

        public bool Success { get; internal set; }
        public DataMap Map { get; internal set; }
    }

    public class ConnectedStorage
    {
        static Dictionary<string, Dictionary<string, byte[]>> containers = new Dictionary<string, Dictionary<string, byte[]>>();

        Dictionary<string, byte[]> container;
        ContainerContext context = new ContainerContext();

        public static void CreateAsync(int userId, string containerName, CreateConnectedStorageOp.ConnectedStorageInitializedCallback callback, ConnectedStorageCreationFlags flags)
        {
            string key = userId + "/" + containerName;
            if (!containers.ContainsKey(key))
                containers[key] = new Dictionary<string, byte[]>();

            ConnectedStorage storage = new ConnectedStorage();
            storage.container = containers[key];

            CreateConnectedStorageOp op = new CreateConnectedStorageOp();
            op.Success = true;
            callback(storage, op);
        }

        public void SubmitUpdatesAsync(DataMap updates, string[] deletes, SubmitDataMapUpdatesAsyncOp.UpdateAsyncCallback callback)
        {
            foreach (KeyValuePair<string, byte[]> buffer in updates.buffers)
                container[buffer.Key] = (byte[])buffer.Value.Clone();
            if (deletes != null)
                foreach (string name in deletes)
                    container.Remove(name);

            callback(context, new SubmitDataMapUpdatesAsyncOp());
        }

        // Fills the named buffers of the map; fails if the container lacks one of them
        public void ReadAsync(DataMap map, ReadDataMapAsyncOp.ReadAsyncCallback callback)
        {
            ReadDataMapAsyncOp op = new ReadDataMapAsyncOp();
            op.Success = true;
            foreach (string name in new List<string>(map.buffers.Keys))
            {
                if (container.ContainsKey(name))
                    map.buffers[name] = (byte[])container[name].Clone();
                else
                    op.Success = false;
            }
            op.Map = map;

            callback(context, op);
        }

        public void Dispose()
        {
        }
    }
}
