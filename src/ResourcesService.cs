/*
 * Caches Resources.Load results by path so that each path is loaded once.
 */
using System.Collections.Generic;
using UnityEngine;

static class ResourcesService {

	static Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();

	public static T Load<T>(string path) where T :Object {
		Object resource;
		if (resourceCache.TryGetValue(path, out resource)) {
			return (T) resource;
		}
		// A failed load caches null as well, so later calls for that path return null without
		// retrying. The cache is keyed by path only, so a request for the same path as another
		// type casts the cached object, and that cast throws if the object is not a T.
		resource = Resources.Load<T>(path);
		resourceCache.Add(path, resource);
		return (T) resourceCache[path];
	}

	public static byte[] LoadBinary(string resourcePath) {
		return Load<TextAsset>(resourcePath).bytes;
	}
}
