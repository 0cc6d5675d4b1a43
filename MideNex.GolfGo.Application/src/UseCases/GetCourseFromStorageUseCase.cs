/*
 * Reads the course held by the course repository and returns it in a BaseResponse, turning any
 * exception into an error response. The request carries no data and GetCourse takes no arguments,
 * so the repository alone decides which course comes back.
 */
using System;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Contracts.Repositories;
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class GetCourseFromStorageUseCase : IGetCourseFromStorageUseCase
    {
        /// <summary>
        /// Publicly readable, but set only in the constructor.
        /// </summary>
        public ICourseRepository CourseRepository { get; private set; }

        public GetCourseFromStorageUseCase(ICourseRepository courseRepository)
        {
            CourseRepository = courseRepository;
        }

        public async Task<BaseResponse<Course>> Do(GetCourseFromStorageRequest message)
        {
            try
            {
                return new BaseResponse<Course>(await CourseRepository.GetCourse().ConfigureAwait(false));
            }
            catch (Exception e)
            {
                return new BaseResponse<Course>(e);
            }
        }
    }
}
