/*
 * Declares a result interface exposing a status, and a callback receiving such results.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result{
      Status getStatus();
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result{
      void onResult(R result);
    }
}
