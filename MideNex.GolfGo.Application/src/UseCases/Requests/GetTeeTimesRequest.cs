/*
 * Bundles the tee time search inputs that GetTeeTimesUseCase forwards to the booking service: a
 * specification, course and loop numbers, hole and player counts, and a From/To range.
 */
using System;
using System.Collections.Generic;
using LinqBuilder;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class GetTeeTimesRequest : IRequest<BaseResponse<List<TeeTime>>>
    {
        /// <summary>
        /// Unlike the other fields, this one is not readonly, so the specification can be replaced
        /// after construction.
        /// </summary>
        public ISpecification<TeeTime> Query;
        public readonly int CourseNumber;
        public readonly int LoopNumber;
        public readonly int Holes;
        public readonly int Players;
        public readonly DateTime From;
        public readonly DateTime To;

        public GetTeeTimesRequest(ISpecification<TeeTime> query, int courseNr, int loopNr, int holes, int players, DateTime from, DateTime to)
        {
            Query = query;
            CourseNumber = courseNr;
            LoopNumber = loopNr;
            Holes = holes;
            Players = players;
            From = from;
            To = to;
        }
    }
}
