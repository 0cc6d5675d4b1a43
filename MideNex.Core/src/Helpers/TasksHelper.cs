/*
 * Awaits two or three tasks with different result types together and returns their results as a
 * tuple.
 */
using System.Threading.Tasks;

namespace MideNex.Helpers
{
    public static class TasksHelper
    {
        public static async Task<(T1, T2)> WhenAll<T1, T2>(Task<T1> task1, Task<T2> task2)
        {
            await Task.WhenAll(task1, task2).ConfigureAwait(false);
            // Result does not block because both tasks are already complete. If either task
            // faults, the await throws first and no tuple is returned.
            return (task1.Result, task2.Result);
        }

        public static async Task<(T1, T2, T3)> WhenAll<T1, T2, T3>(Task<T1> task1, Task<T2> task2, Task<T3> task3)
        {
            await Task.WhenAll(task1, task2, task3).ConfigureAwait(false);
            return (task1.Result, task2.Result, task3.Result);
        }
    }
}
