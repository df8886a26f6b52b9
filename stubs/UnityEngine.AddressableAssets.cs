// Stand-in for Unity's Addressables, which can't be had here. The game's art isn't here either:
// loading a key hands back a blank placeholder of the asked type, the same one for the same key.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) where T : Object
        {
            string name = typeof(T).FullName + ":" + key;
            if (!loaded.TryGetValue(name, out var asset)) loaded[name] = asset = Placeholders.Make(typeof(T), key.ToString());
            return new AsyncOperationHandle<T>((T)asset);
        }
    }

    public class AssetReferenceT<T> where T : Object
    {
        public string AssetGUID = "";
        public bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(AssetGUID);
        public AsyncOperationHandle<T> LoadAssetAsync() => Addressables.LoadAssetAsync<T>(AssetGUID);
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<T>
    {
        readonly T result;
        public AsyncOperationHandle(T result) { this.result = result; }
        public T WaitForCompletion() => result;
    }
}
