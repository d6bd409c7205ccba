/*
 * Wraps a TaskManager.TaskState made on the singleton, forwarding control calls and flags to it.
 * It re-raises the state's Finished event, whose flag is true when Stop ended the run. With
 * autoStart the coroutine starts at once.
 */
using System.Collections;
using Fragment;

public class Task
{
	public TaskManager.TaskState task;

	public Task(IEnumerator c, bool autoStart = true)
	{
		task = TaskManager.Instance.CreateTask(c);
		task.Finished += TaskFinished;
		if (autoStart)
		{
			this.Start();	
		}
	}
	
	public bool Running
	{
		get { return task.Running; }
	}

	public bool Paused
	{
		get { return task.Paused; }
	}

	public void Start()
	{
		task.Start();
	}

	public void Stop()
	{
		task.Stop();
	}

	public void Pause()
	{
		task.Pause();
	}

	public void Unpause()
	{
		task.Unpause();
	}

	public delegate void FinishedHandler(bool manual);
	public event FinishedHandler Finished;

	void TaskFinished(bool manual)
	{
		FinishedHandler handler = Finished;
		if (handler != null) handler(manual);
	}
}
