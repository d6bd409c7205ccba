/*
 * Runs IEnumerator work as coroutines on the singleton, with pause and stop control. CallWrapper
 * steps the enumerator by hand, yielding each value so Unity waits on it.
 */
using System.Collections;
using Fragment;

public class TaskManager : MonoSingleton<TaskManager>
{
	public TaskState CreateTask(IEnumerator coroutine)
	{
		return new TaskState(coroutine);
	}

	protected override void Init()
	{
	}

	public class TaskState
	{
		public TaskState(IEnumerator c)
		{
			coroutine = c;
		}

		IEnumerator coroutine;
		
		public bool Running { get { return running; } }
		public bool Paused { get { return paused; } }

		bool running = false;
		bool paused = false;
		bool stopped = false;

		public void Pause()
		{
			paused = true;
		}

		public void Unpause()
		{
			paused = false;
		}

		public void Start()
		{
			running = true;
			Instance.StartCoroutine(CallWrapper());
		}

		public void Stop()
		{
			stopped = true;
			running = false;
		}

		public IEnumerator StartAndWait()
		{
			running = true;
			yield return Instance.StartCoroutine(CallWrapper());
		}

		IEnumerator CallWrapper()
		{
			// The first frame is always waited out, so a Stop right after Start ends the run
			// before the enumerator is ever stepped.
			yield return null;
			IEnumerator e = coroutine;
			while (running)
			{
				if (paused)
				{
					yield return null;
				}
				else
				{
					if (e != null && e.MoveNext())
					{
						yield return e.Current;
					}
					else
					{
						running = false;
					}
				}
			}
			
			FinishedHandler handler = Finished;
			// Only Stop sets stopped, so the flag is true for a manual stop and false when the
			// enumerator ran out.
			if (handler != null) handler(stopped);
		}

		public delegate void FinishedHandler(bool manual);
		public event FinishedHandler Finished;
	}
}
