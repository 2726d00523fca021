// Replacement for RedisHelper of the maker's M.Common library, which is not to be had:
// a value cached in the local redis-server (StackExchange.Redis), as JSON, for a given time.
using System;
using System.Configuration;
using System.Threading.Tasks;
using Newtonsoft.Json;
using StackExchange.Redis;

namespace M.Common.Helpers
{
    public class RedisHelper
    {
        private static readonly Lazy<RedisHelper> instance = new Lazy<RedisHelper>(() => new RedisHelper());
        private readonly ConnectionMultiplexer redis = ConnectionMultiplexer.Connect(ConfigurationManager.AppSettings["Redis"]);

        public static RedisHelper Instance => instance.Value;

        public async Task<T> GetAsync<T>(string key, Func<Task<T>> getData, TimeSpan expiry)
        {
            var db = redis.GetDatabase();
            // Synchronous calls: under Mono an await that resumes on another thread loses HttpContext.Current.
            var cached = db.StringGet(key);
            if (cached.HasValue)
                return JsonConvert.DeserializeObject<T>(cached);
            var data = await getData();
            db.StringSet(key, JsonConvert.SerializeObject(data), expiry);
            return data;
        }
    }
}
