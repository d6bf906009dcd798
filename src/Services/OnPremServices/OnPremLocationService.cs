/*
 * Fetches on-premises locations for a practice by sending a GetLocationIds query through
 * SpidermanService on the pipeline named in the filter, then converting the text response into
 * OnPremLocation objects. When isFurious7user is true, the query is skipped and an empty list is
 * returned. When either method catches an exception, it logs it, using the practice id as client
 * id if it parses as a Guid, and returns the empty list.
 */
using GodsEye.Classes;
using GodsEye.Models;
using GodsEye.Classes.API_Communication.Spiderman;
using GodsEye.Classes.Communication.Spiderman;
using GodsEye.Classes.Enumerations;
using GodsEye.Models.OnPremModels;
using GodsEye.Models.SpidermanQuerySystem;
using GodsEye.Services.ApiCommunication;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GodsEye.Services.OnPremServices
{
    public class OnPremLocationService
    {
        private readonly ErrorLogger _logger;
        private readonly SpidermanService _spidermanService;

        public OnPremLocationService(ErrorLogger logger, SpidermanService spidermanService)
        {
            _logger = logger;
            _spidermanService = spidermanService;
        }

        public async Task<List<OnPremLocation>> GetOnPremLocations(LocationFilter filter, bool isFurious7user)
        {
            var retval = new List<OnPremLocation>();
            try
            {
                if (!isFurious7user)
                    retval = await GetOnPremlocationsFromSpiderman(filter);
            }
            catch(Exception ex)
            {
                // TryParse keeps the logging step from throwing on a null filter or a malformed
                // PracticeId; those cases are logged without a client id.
                if (filter != null && Guid.TryParse(filter.PracticeId, out Guid clientId))
                    _logger.Log(ex, null, LogSeverity.Warning, clientId);
                else
                    _logger.Log(ex);
            }

            return retval;
        }

        private async Task<List<OnPremLocation>> GetOnPremlocationsFromSpiderman(LocationFilter filter)
        {
            var retval = new List<OnPremLocation>();
            try
            {
                var spidermanFilter = new SpidermanQueryRequest
                {
                    QueryID = QueryRequestQueryMethod.GetLocationIds
                };

                // An empty or null id leaves ClientId unset. A non-empty malformed id makes
                // Guid.Parse throw, which the catch below logs, and the list stays empty. A null
                // filter also ends in that catch.
                if (!string.IsNullOrEmpty(filter.PracticeId))
                    spidermanFilter.ClientId = Guid.Parse(filter.PracticeId);

                WhereQueryFilter queryFilter = new WhereQueryFilter();
                // Deleted locations are excluded from the query.
                queryFilter.IncludeDeleted = false;
                spidermanFilter.QueryFilter = queryFilter;

                // The query service returns null on failure.
                string response = await _spidermanService.SendRequestSpidermanTorettoSpecial(spidermanFilter, filter.PipelineToUse);

                // A null or empty response means the request failed or returned nothing, so the
                // empty list stands.
                if (!string.IsNullOrEmpty(response))
                    retval = QueryResultToModelConverter.GetOnPremLocationsEntity(response, _logger);
            }
            catch(Exception ex)
            {
                if (filter != null && Guid.TryParse(filter.PracticeId, out Guid clientId))
                    _logger.Log(ex, null, LogSeverity.Warning, clientId);
                else
                    _logger.Log(ex);
            }

            return retval;
        }
    }
}
