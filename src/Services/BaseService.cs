using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Npgsql;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;

namespace Zentenor.Services
{
    public abstract class BaseService
    {
        static BaseService()
        {
            DefaultTypeMap.MatchNamesWithUnderscores = true;
        }

        protected static NpgsqlConnection Connect() => new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Zentenor"].ConnectionString);

        protected static List<T> Query<T>(string sql, object param = null)
        {
            using (var db = Connect())
                return db.Query<T>(sql, param).ToList();
        }

        // Under Mono, HttpContext.Current (which OutputCache needs) is lost when an await resumes on another thread:
        // queries run on the request thread and hand back completed tasks.
        protected static Task<List<T>> QueryTask<T>(string sql, object param = null) => Task.FromResult(Query<T>(sql, param));

        protected static Task<T> FirstTask<T>(string sql, object param = null)
        {
            using (var db = Connect())
                return Task.FromResult(db.QueryFirstOrDefault<T>(sql, param));
        }

        // One page of the rows that sql selects, in the given order, with the count of them all.
        protected static BasePagingModel<T> Page<T>(BasePagingModel<T> model, string sql, string orderBy, object param)
        {
            var parameters = new DynamicParameters(param);
            parameters.Add("take", model.ItemPerPage);
            parameters.Add("skip", (Math.Max(model.CurrentPage, 1) - 1) * model.ItemPerPage);
            using (var db = Connect())
            {
                model.TotalItems = db.ExecuteScalar<int>("select count(*) from (" + sql + ") t", parameters);
                model.Items = db.Query<T>("select * from (" + sql + ") t order by " + orderBy + " limit @take offset @skip", parameters).ToList();
            }
            return model;
        }

        // News whose code, title or summary holds the keyword, newest first.
        protected static Task<List<NewsModel>> SearchNews(string keyword, int pageSize, int page) =>
            QueryTask<NewsModel>("select * from news where code = @keyword or title ilike '%' || @keyword || '%' or summary ilike '%' || @keyword || '%' order by date desc limit @pageSize offset @skip",
                new { keyword, pageSize, skip = (Math.Max(page, 1) - 1) * pageSize });

        // A search parameter, null when it is not given or empty.
        protected static string Text(IDictionary<string, object> search, string key) =>
            search.TryGetValue(key, out var value) && !string.IsNullOrWhiteSpace(value?.ToString()) ? value.ToString().Trim() : null;

        protected static int? Int(IDictionary<string, object> search, string key) =>
            int.TryParse(Text(search, key), out var value) ? value : (int?)null;

        protected static decimal? Number(IDictionary<string, object> search, string key) =>
            decimal.TryParse(Text(search, key), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : (decimal?)null;

        // A date as the pages send it, dd/MM/yyyy.
        protected static DateTime? Date(IDictionary<string, object> search, string key) =>
            DateTime.TryParseExact(Text(search, key), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) ? value : (DateTime?)null;
    }
}
