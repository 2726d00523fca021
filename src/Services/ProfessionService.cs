/*
 * Sums one day's trading per Nganh on one exchange.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Statistic;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class ProfessionService : BaseService, IProfessionService
    {
        /// <summary>
        /// Only companies whose nganh_id finds a nganh row are counted. Change is their average
        /// rounded to two places, and date.Date drops any time part.
        /// </summary>
        public Task<List<ProfessionReport>> LoadProfessionReport(DateTime date, int exchangeId) =>
            QueryTask<ProfessionReport>(@"select n.name, count(*) companies, sum(p.volume) volume, sum(p.value) value, round(avg(p.change), 2) change
                from price p join company c on c.code = p.code join nganh n on n.id = c.nganh_id
                where p.date = @date and c.exchange_id = @exchangeId group by n.name order by n.name", new { date = date.Date, exchangeId });
    }
}
