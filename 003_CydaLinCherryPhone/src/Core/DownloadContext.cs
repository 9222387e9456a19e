/*
 * Runs an offline download: it queues the sections marked offline and downloads each section's
 * statuses in turn through the phone's background transfer service. It then merges and trims the
 * result, can fetch the section's missing images with up to five transfers at once, saves the
 * statuses through a local task and moves to the next section. Initialize must run before Start,
 * because it builds the section queue and resets the progress data that the UI reads through Data.
 * Progress moves by transfer events: a finished status transfer leads to MergeResult, and a
 * finished image transfer leads back to BeginDownImages. A section normally ends in
 * EndCurrentSectionDownload, which calls GotoNextSection, while waiting states, cancellation and a
 * finished queue go through OnCleanUp, which sets the finish message, removes pending transfers,
 * resets state and raises DownLoaded.
 */
using Microsoft.Phone.BackgroundTransfer;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.IsolatedStorage;
using System.Linq;
using Newtonsoft.Json;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Phone.Core
{
	public class DownloadContext
	{
		public event EventHandler DownLoaded
		{
			add { this.downLoaded += value; }
			remove { this.downLoaded -= value; }
		}

		/// <summary>
		/// Start and Initialize do nothing while this is Runing, and the transfer handlers set it
		/// to a waiting state before cleanup.
		/// </summary>
		public DownloadStatus status = DownloadStatus.Finished;

		/// <summary>
		/// Guards the adds to and removes from downLoadingItems done by BeginDownImages and the
		/// image transfer handler.
		/// </summary>
		private readonly object syncLock = new object();

		/// <summary>
		/// Sections still to download in this run, in the order UserSectionHelper returned them.
		/// </summary>
		private Queue<Section> sections;

		private ICache cache;

		/// <summary>
		/// String hash codes of statuses counted as new in this run; OnCleanUp reports its Count as
		/// the number of updated articles.
		/// </summary>
		private List<string> updatedStatus;

		/// <summary>
		/// Statuses gathered for the current section; saved at section end, on Cancel or when an
		/// image transfer has to wait.
		/// </summary>
		private ObservableCollection<Status> currentSectionStatus;

		private string currentSectionID;

		private string currentSectionType;

		private Section currentDownLoadSection;

		/// <summary>
		/// Images queued by InitImagesList for the current section; it is the divisor of the
		/// progress percent.
		/// </summary>
		private int currentSectionImageCount;

		/// <summary>
		/// Image items whose transfer was added and has not yet completed; BeginDownImages keeps
		/// this at five or fewer.
		/// </summary>
		private ObservableCollection<ImageDownLoadItem> downLoadingItems = new ObservableCollection<ImageDownLoadItem>();

		/// <summary>
		/// Images of the current section that are not started yet.
		/// </summary>
		private Queue<ImageDownLoadItem> currentSectionImageItems;

		private EventHandler downLoaded;

		private DownloadData data;

		/// <summary>
		/// Isolated storage folder where transfers land before being read or moved.
		/// </summary>
		private static readonly string downloadDiretory = Constants.DefaultDownloadDir;

		/// <summary>
		/// Base URL, path, format extension, then the bundle's query string.
		/// </summary>
		private static readonly string urlPattern = "{0}{1}.{2}?{3}";

		private static readonly string keyPattern = "{0}-{1}";

		/// <summary>
		/// Prefix removed from image URLs before they are passed to ImageHelper.GetTarget.
		/// </summary>
		private static readonly string OriginalUrl = "http://proxy.resources.example/downloadPicture.php?";

		private static readonly string ImgProxy = Constants.Img_Proxy_Url + "?w=276&u=";

		public DownloadContext()
		{
			this.cache = CydaLin.Cherry.Service.Caching.Cache.GetCache(CachePolicy.File);
			this.data = new DownloadData();
		}

		public void ChangeIdleDetection(bool isEnabled)
		{
			// Errors from setting Enabled are swallowed so that ResetValue can go on; setting
			// Disabled has no such guard.
			if (isEnabled)
			{
				try
				{
					PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Enabled;
				}
				catch { }
			}
			else
			{
				PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
			}
		}

		/// <summary>
		/// This does nothing while a run is going on. Initialize must have run, because sections is
		/// used here.
		/// </summary>
		public void Start()
		{
			if (this.status != DownloadStatus.Runing)
			{
				// With no offline sections, OnCleanUp sets the matching message and still raises
				// DownLoaded.
				if (this.sections.Count == 0)
				{
					this.status = DownloadStatus.NoSections;

					this.OnCleanUp();
					return;
				}
				else
				{
					this.status = DownloadStatus.Runing;
					this.data.IsRuning = true;
					this.data.IsFinished = false;
					// Removes every transfer left in the service, so the first section's status
					// request is the only one pending.
					this.ClearTransferRequest();
					if (this.sections.Count != 0)
					{
						// Only the first section starts here; the rest are started by
						// GotoNextSection. Failures of Add are ignored.
						this.currentDownLoadSection = this.sections.Dequeue();
						BackgroundTransferRequest request = this.CreateStatusTransferRequest(this.currentDownLoadSection);
						try
						{
							BackgroundTransferService.Add(request);
						}
						catch { }
					}
				}
			}
		}

		private void ClearTransferRequest()
		{
			// The requests are copied into a list first, so the collection is not changed while it
			// is enumerated.
			List<BackgroundTransferRequest> list = new List<BackgroundTransferRequest>();
			foreach (BackgroundTransferRequest current in BackgroundTransferService.Requests)
			{
				list.Add(current);
			}
			for (int i = 0; i < list.Count; i++)
			{
				BackgroundTransferService.Remove(list[i]);
			}
		}

		/// <summary>
		/// Like Start, this does nothing while a run is going on.
		/// </summary>
		public void Initialize()
		{
			if (this.status != DownloadStatus.Runing)
			{
				// Sections must be built first, because InitializeValue reads sections.Count.
				this.InitializeSections();
				this.InitializeValue();
			}
		}

		private void InitializeValue()
		{
			// CurrentValue counts sections started and MaxValue is the total; with three offline
			// sections MaxValue is 3, and the run finishes once the third is started and the queue
			// is empty.
			this.data.CurrentValue = 0;
			this.data.MaxValue = this.sections.Count;
			this.data.IsRuning = false;
			this.data.IsFinished = true;
			if (this.sections.Count == 0)
			{
				this.data.FinishMessage = "请先设置需要离线下载的频道，再进行离线下载。";
			}
			else
			{
				this.data.FinishMessage = "您可以在设置中关闭离线下载图片,加快离线下载速度。";
			}
			this.updatedStatus = new List<string>();
			this.currentSectionImageItems = new Queue<ImageDownLoadItem>();
			this.currentSectionStatus = new ObservableCollection<Status>();
			this.currentDownLoadSection = new Section();
			this.downLoadingItems = new ObservableCollection<ImageDownLoadItem>();
			// Makes sure the folder exists before any transfer targets it.
			using (IsolatedStorageFile userStoreForApplication = IsolatedStorageFile.GetUserStoreForApplication())
			{
				if (!userStoreForApplication.DirectoryExists(DownloadContext.downloadDiretory))
				{
					userStoreForApplication.CreateDirectory(DownloadContext.downloadDiretory);
				}
			}
		}

		private void InitializeSections()
		{
			this.data.Items = new ObservableCollection<DownloadItem>();
			this.sections = new Queue<Section>();
			IEnumerable<Section> allSubSections = UserSectionHelper.Instance.GetAllSubSections();
			foreach (Section section in allSubSections)
			{
				// Only offline sections are queued, each with a DownloadItem row that
				// ChangeItemState later finds by SectionIdentity.
				if (section.IsOffline)
				{
					this.sections.Enqueue(section);
					this.data.Items.Add(new DownloadItem
					{
						Title = section.Title,
						Identity = section.SectionIdentity
					});
				}
			}
		}

		public DownloadData Data
		{
			get
			{
				return this.data;
			}
		}


		public void Cancel()
		{
			// Saves what the current section gathered so far before the queue is cleared;
			// SaveCache skips a null or empty collection.
			this.SaveCache(this.currentSectionID, this.currentSectionType, this.currentSectionStatus);
			this.sections.Clear();
			this.status = DownloadStatus.Canceled;
			OnCleanUp();
		}

		private void transfer_TransferStatusChanged(object sender, BackgroundTransferEventArgs e)
		{
			// Each waiting status ends the whole run through OnCleanUp; statuses not listed here
			// are ignored.
			switch (e.Request.TransferStatus)
			{
				case TransferStatus.WaitingForWiFi:
					this.status = DownloadStatus.WaitingForWiFi;
					this.OnCleanUp();
					return;
				case TransferStatus.WaitingForExternalPower:
					this.status = DownloadStatus.WaitingForExternalPower;
					this.OnCleanUp();
					return;
				case TransferStatus.WaitingForExternalPowerDueToBatterySaverMode:
					this.status = DownloadStatus.WaitingForExternalPowerDueToBatterySaverMode;
					this.OnCleanUp();
					return;
				case TransferStatus.WaitingForNonVoiceBlockingNetwork:
					this.status = DownloadStatus.WaitingForNonVoiceBlockingNetwork;
					this.OnCleanUp();
					break;
				case TransferStatus.Transferred:
					// Status code and location are read before the request is removed and
					// disposed; if removal throws, the handler returns without merging.
					long statusCode = e.Request.StatusCode;
					string downloadLocation = e.Request.DownloadLocation.ToString();
					try
					{
						BackgroundTransferService.Remove(e.Request);
						e.Request.Dispose();
					}
					catch (Exception)
					{
						return;
					}
					// Only 200 or 206 is merged; any other code ends the section with nothing
					// saved.
					if (statusCode == 200L || statusCode == 206L)
					{
						this.MergeResult(downloadLocation);
						return;
					}
					this.EndCurrentSectionDownload();
					return;
			}
		}

		private void transfer_TransferProgressChanged(object sender, BackgroundTransferEventArgs e)
		{
		}

		private void ChangeItemState(int state)
		{
			// State 1 is set when a section starts and 2 when it ends.
			string sectionIdentity = this.currentDownLoadSection.SectionIdentity;
			DownloadItem downloadItem = this.data.Items.FirstOrDefault(d => d.Identity == sectionIdentity);
			if (downloadItem != null)
			{
				downloadItem.State = state;
			}
		}

		private void ChangeItemDownloadPersent(int downloadImageCount)
		{
			double percent = 0.0;
			// With no images the section counts as 100 percent; otherwise, e.g. 3 of 8 images
			// gives 300 / 8 = 37.5.
			if (this.currentSectionImageCount == 0)
			{
				percent = 100.0;
			}
			else
			{
				percent = Math.Round((double)(downloadImageCount * 100) / this.currentSectionImageCount, 2);
			}
			// On the download page the value goes through the CurrentPercent property; elsewhere
			// the backing field currentPercent is written directly.
			if (ThemeHelper.GetCurrentPageSource().Equals("/DownloadPage.xaml"))
			{
				this.data.CurrentPercent = percent;
				return;
			}
			this.data.currentPercent = percent;
		}

		private void MergeResult(string downloadFile)
		{
			string json = IsolatedStorageFileUtils.ReadFile(downloadFile);
			// An empty or unread file makes the method return at once, before the file is deleted.
			if (string.IsNullOrEmpty(json))
			{
				return;
			}
			// A body of the literal text null skips parsing, but the file is still deleted and the
			// gathered list still checked.
			if (json != "null")
			{
				// Section types starting with "1" return Article objects that are mapped into
				// Status; other types parse straight into Status.
				if (this.currentSectionType.StartsWith(1.ToString()))
				{
					ObservableCollection<Article> articles = JsonHelper.Deserialize<ObservableCollection<Article>>(json);
					if (articles != null)
					{
						if (this.currentSectionStatus == null)
						{
							this.currentSectionStatus = new ObservableCollection<Status>();
						}
						// Walking backwards and inserting at index 0 keeps the server's order at
						// the front: merging [a, b, c] into [x] gives [a, b, c, x].
						for (int i = articles.Count - 1; i >= 0; i--)
						{
							Status status = new Status
							{
								ID = articles[i].ArticleID,
								User = new User
								{
									UserName = articles[i].FeedName
								},
								Time = articles[i].CreateTime,
								Description = articles[i].Description,
								IsFav = articles[i].IsFav,
								LinkContent = new LinkContent
								{
									Title = articles[i].Title,
									Content = articles[i].Content,
									ImageList = articles[i].ImageList,
									OriginalUrl = articles[i].OriginalUrl
								},
								Image = new Service.Models.Image
								{
									OriginalUrl = articles[i].ThumbnailUrl,
									Url = articles[i].Url
								}
							};
							this.currentSectionStatus.Insert(0, status);
							// Every merged status is counted here without a duplicate check;
							// InitImagesList checks Contains before it adds.
							this.updatedStatus.Add(status.GetHashCode().ToString());
						}
					}
				}
				else
				{
					ObservableCollection<Status> statuses = JsonHelper.Deserialize<ObservableCollection<Status>>(json);
					if (statuses != null)
					{
						if (this.currentSectionStatus == null)
						{
							this.currentSectionStatus = new ObservableCollection<Status>();
						}
						for (int i = statuses.Count - 1; i >= 0; i--)
						{
							this.currentSectionStatus.Insert(0, statuses[i]);
							this.updatedStatus.Add(statuses[i].GetHashCode().ToString());
						}
					}
				}
			}
			IsolatedStorageFileUtils.DeleteFile(downloadFile);
			if (this.currentSectionStatus != null && this.currentSectionStatus.Count > 0)
			{
				// Keeps only the first App.Settings.Download.Count entries: with a count of 20 and
				// 25 statuses, indexes 20 to 24 are gathered and then removed, so the loop's
				// indexes do not shift.
				if (this.currentSectionStatus.Count > App.Settings.Download.Count)
				{
					List<Status> list = new List<Status>();
					for (int i = App.Settings.Download.Count; i < this.currentSectionStatus.Count; i++)
					{
						list.Add(this.currentSectionStatus[i]);
					}
					foreach (Status current in list)
					{
						this.currentSectionStatus.Remove(current);
					}
				}
				// With images on, saving waits until BeginDownImages finds no images queued and
				// none in flight.
				if (App.Settings.Download.IsDownloadImage)
				{
					this.InitImagesList();
					this.BeginDownImages();
					return;
				}
				this.SaveCache(this.currentSectionID, this.currentSectionType, this.currentSectionStatus);
				this.EndCurrentSectionDownload();
				return;
			}
			else
			{
				// A section with no statuses ends without saving.
				this.EndCurrentSectionDownload();
			}
		}

		private void SaveCache(string sectionID, string sectionType, ObservableCollection<Status> statuses)
		{
			if (statuses != null && statuses.Count > 0)
			{
				// The task gets a copy, so later trimming or clearing of currentSectionStatus does
				// not change it.
				ObservableCollection<Status> newStatus = new ObservableCollection<Status>(statuses);
				SaveStatusLocalTask saveStatusLocalTask = new SaveStatusLocalTask(new StatusGetBundle
				{
					SectionID = sectionID,
					SectionType = sectionType
				}, newStatus);
				saveStatusLocalTask.Execute();
			}
		}

		public void GotoNextSection()
		{
			// Starts the next section's status request; with the queue empty, the run finishes
			// only when every section has been started.
			if (this.sections.Count > 0)
			{
				this.currentDownLoadSection = this.sections.Dequeue();
				try
				{
					BackgroundTransferService.Add(this.CreateStatusTransferRequest(this.currentDownLoadSection));
				}
				catch { }
			}
			else if (this.data.CurrentValue == this.data.MaxValue)
			{
				this.status = DownloadStatus.Finished;
				OnCleanUp();
			}
		}

		private void ResetValue()
		{
			this.data.IsRuning = false;
			this.data.IsFinished = true;
			this.data.CurrentPercent = 0.0;
			this.ChangeIdleDetection(true);
			this.updatedStatus.Clear();
			this.currentSectionImageItems.Clear();
			if (this.currentSectionStatus != null)
			{
				this.currentSectionStatus.Clear();
			}
			this.currentDownLoadSection = null;
			this.downLoadingItems.Clear();
		}

		private void OnCleanUp()
		{
			// The finish message is chosen by status, and only Finished also shows a toast.
			if (this.status == DownloadStatus.Finished)
			{
				if (this.updatedStatus.Count != 0)
				{
					this.data.FinishMessage = "下载完成，成功更新" + this.updatedStatus.Count + "篇文章，你现在可以在离线环境下，直接阅读文章。";
				}
				else
				{
					this.data.FinishMessage = "本地内容已经是最新的，没有最新内容可以下载。你现在可以在离线环境下，直接阅读文章。";
				}
				ToastPrompt.Show("离线下载完成", null);
			}
			else if (this.status == DownloadStatus.NoSections)
			{
				this.data.FinishMessage = "请先设置需要离线下载的频道，再进行离线下载。";
			}
			else if (this.status == DownloadStatus.WaitingForWiFi)
			{
				this.data.FinishMessage = "当前不是WIFI网络，无法进行离线下载。";
			}
			else if (this.status == DownloadStatus.WaitingForExternalPower || this.status == DownloadStatus.WaitingForExternalPowerDueToBatterySaverMode)
			{
				this.data.FinishMessage = "请先连接上外部电源或关闭节电模式,再重新下载!";
			}
			else if (this.status == DownloadStatus.WaitingForNonVoiceBlockingNetwork)
			{
				this.data.FinishMessage = "设备正在等待网络连接，请稍后再试！";
			}
			else if (this.status == DownloadStatus.Canceled)
			{
				this.data.FinishMessage = "已取消下载！";
			}
			else
			{
				this.data.FinishMessage = "";
			}
			// Transfers are cleared and state is reset before DownLoaded is raised, so handlers
			// see the final message and reset data.
			this.ClearTransferRequest();
			this.ResetValue();
			this.OnDownLoaded(this, new EventArgs());
		}

		public void OnDownLoaded(object sender, EventArgs e)
		{
			if (this.downLoaded != null)
			{
				this.downLoaded(sender, e);
			}
		}

		private BackgroundTransferRequest CreateStatusTransferRequest(Section section)
		{
			// Each call counts one section as started, resets its percent, marks its row as state
			// 1 and starts a fresh status collection.
			this.data.CurrentValue++;
			this.data.CurrentTitle = section.Title;
			this.data.CurrentPercent = 0.0;
			this.ChangeItemState(1);
			this.currentSectionStatus = new ObservableCollection<Status>();
			// Every request starts from "0".
			string sinceID = "0";
			this.currentSectionID = section.SectionID;
			this.currentSectionType = section.SectionType;
			BundleBase bundle = null;
			// A type of exactly "1" sends the section ID as SectionID. A longer type is sent as a
			// folder: "12" becomes SectionType "1", with an empty SectionID, the section ID as
			// FolderID and Flag "2".
			if (section.SectionType.StartsWith(1.ToString()))
			{
				if (section.SectionType == 1.ToString())
				{
					bundle = new GetReaderArticleBundle
					{
						SinceID = sinceID,
						Count = App.Settings.Download.Count.ToString(),
						SectionID = section.SectionID,
						SectionType = section.SectionType
					};
				}
				else
				{
					bundle = new GetReaderArticleBundle
					{
						SinceID = sinceID,
						Count = App.Settings.Download.Count.ToString(),
						SectionID = "",
						SectionType = section.SectionType.ToCharArray()[0].ToString(),
						FolderID = section.SectionID,
						Flag = "2"
					};
				}
			}
			else if (section.SectionType.StartsWith(2.ToString()))
			{
				// Types starting with "2" send the start value as Timestamp instead of SinceID,
				// and their folder form still sets SectionID.
				if (section.SectionType == 2.ToString())
				{
					bundle = new GetReaderArticleBundle
					{
						Timestamp = sinceID,
						Count = App.Settings.Download.Count.ToString(),
						SectionID = section.SectionID,
						SectionType = section.SectionType
					};
				}
				else
				{
					bundle = new GetReaderArticleBundle
					{
						Timestamp = sinceID,
						Count = App.Settings.Download.Count.ToString(),
						SectionID = section.SectionID,
						SectionType = section.SectionType.ToCharArray()[0].ToString(),
						FolderID = section.SectionID,
						Flag = "2"
					};
				}
			}
			else if (section.SectionType == 41.ToString() || section.SectionType == 51.ToString())
			{
				bundle = new StatusGetBundle
				{
					SinceID = sinceID,
					Count = App.Settings.Download.Count.ToString(),
					SectionID = section.ID,
					SectionType = section.SectionType,
					IsShowContent = "1",
					UserID = section.SectionID
				};
			}
			else
			{
				bundle = new StatusGetBundle
				{
					SinceID = sinceID,
					Count = App.Settings.Download.Count.ToString(),
					SectionID = section.SectionID,
					SectionType = section.SectionType,
					IsShowContent = "1"
				};
			}
			BackgroundTransferRequest backgroundTransferRequest = new BackgroundTransferRequest(this.ResolveUri(bundle))
			{
				Method = "GET"
			};
			// The file name is built from the section ID and type, so each section gets its own
			// file in the download folder.
			string fileName = string.Format(Constants.Key_Statuses_For_Section, section.SectionID, section.SectionType);
			backgroundTransferRequest.DownloadLocation = new Uri(DownloadContext.downloadDiretory + Constants.DirectorySeparatorChar + fileName, UriKind.RelativeOrAbsolute);
			// Both settings allow battery; only the not-WiFi-only case adds cellular.
			if (App.Settings.Download.IsWifiOnly)
			{
				backgroundTransferRequest.TransferPreferences = TransferPreferences.AllowBattery;
			}
			else
			{
				backgroundTransferRequest.TransferPreferences = TransferPreferences.AllowCellularAndBattery;
			}
			backgroundTransferRequest.TransferStatusChanged += new EventHandler<BackgroundTransferEventArgs>(transfer_TransferStatusChanged);
			backgroundTransferRequest.TransferProgressChanged += new EventHandler<BackgroundTransferEventArgs>(transfer_TransferProgressChanged);
			return backgroundTransferRequest;
		}

		private Uri ResolveUri(BundleBase bundle)
		{
			// The bundle's ToString supplies the query after the "?".
			string url = string.Format(DownloadContext.urlPattern, Constants.Api_Base_Url, Constants.Url_Get_Status, Constants.Api_Format, bundle.ToString());
			return new Uri(url);
		}

		private void InitImagesList()
		{
			this.currentSectionImageItems = new Queue<ImageDownLoadItem>();
			string targetFile = string.Empty;
			string fileName = string.Empty;
			foreach (Status current in this.currentSectionStatus)
			{
				// A thumbnail comes from Image.OriginalUrl, with the width chosen by whether this
				// is an image section, and is stored under the thumbnail folder, then
				// SectionIdentity, then the file name.
				if (current.Image != null && !string.IsNullOrEmpty(current.Image.OriginalUrl))
				{
					int imageWidth = 0;
					if (SectionHelper.IsImageSection(this.currentDownLoadSection))
					{
						imageWidth = ImageHelper.ThumbnailSectionImageWidth;
					}
					else
					{
						imageWidth = ImageHelper.ThumbnailImageWidth;
					}
					fileName = ImageHelper.GetImageStoreFileName(current.Image.OriginalUrl);
					targetFile = Constants.StatusesThumbnailDir + Constants.DirectorySeparatorChar + this.currentDownLoadSection.SectionIdentity + Constants.DirectorySeparatorChar + fileName;
					// Only images not already stored are queued, and the status is then counted
					// once as updated.
					if (!IsolatedStorageFileUtils.FileExists(targetFile))
					{
						this.currentSectionImageItems.Enqueue(new ImageDownLoadItem
						{
							DownloadUrl = ImageHelper.GetTarget(current.Image.OriginalUrl.Replace(DownloadContext.OriginalUrl, ""), imageWidth),
							StoreUrl = targetFile,
							StoreFileName = fileName
						});
						if (!this.updatedStatus.Contains(current.GetHashCode().ToString()))
						{
							this.updatedStatus.Add(current.GetHashCode().ToString());
						}
					}
				}
				// Content images use ContentImageWidth and go to the original-images folder,
				// keeping the status they belong to.
				if (current.LinkContent != null && current.LinkContent.ImageList != null)
				{
					foreach (Service.Models.Image image in current.LinkContent.ImageList)
					{
						if (!string.IsNullOrEmpty(image.OriginalUrl))
						{
							fileName = ImageHelper.GetImageStoreFileName(image.OriginalUrl);
							targetFile = Constants.StatusesOriginalDir + Constants.DirectorySeparatorChar + this.currentDownLoadSection.SectionIdentity + Constants.DirectorySeparatorChar + fileName;
							if (!IsolatedStorageFileUtils.FileExists(targetFile))
							{
								this.currentSectionImageItems.Enqueue(new ImageDownLoadItem
								{
									DownloadUrl = ImageHelper.GetTarget(image.OriginalUrl.Replace(DownloadContext.OriginalUrl, ""), ImageHelper.ContentImageWidth),
									StoreUrl = targetFile,
									StoreFileName = fileName,
									OriginalUrl = image.OriginalUrl,
									RelateStatus = current
								});
								if (!this.updatedStatus.Contains(current.GetHashCode().ToString()))
								{
									this.updatedStatus.Add(current.GetHashCode().ToString());
								}
							}
						}
					}
				}
			}
			// Taken once, so the percent compares against the size of the queue as built.
			this.currentSectionImageCount = this.currentSectionImageItems.Count;
		}

		public void BeginDownImages()
		{
			// The section is done when nothing is queued and nothing is in flight; this is reached
			// on a first call with no images and after the last image completes.
			if (this.currentSectionImageItems.Count == 0 && this.downLoadingItems.Count == 0)
			{
				this.SaveCache(this.currentSectionID, this.currentSectionType, this.currentSectionStatus);
				this.EndCurrentSectionDownload();
				return;
			}
			if (this.currentSectionImageItems.Count > 0)
			{
				// No more than five run at once; a further one starts when a completed transfer
				// calls back into this method.
				if (this.downLoadingItems.Count >= 5)
				{
					return;
				}
				ImageDownLoadItem imageDownLoadItem = this.currentSectionImageItems.Dequeue();
				// The image lands in the download folder under its store name, and Tag keeps that
				// path for the later move.
				string downloadFile = DownloadContext.downloadDiretory + Constants.DirectorySeparatorChar + imageDownLoadItem.StoreFileName;
				BackgroundTransferRequest backgroundTransferRequest = new BackgroundTransferRequest(new Uri(imageDownLoadItem.DownloadUrl), new Uri(downloadFile, UriKind.Relative));
				backgroundTransferRequest.Method = "GET";
				backgroundTransferRequest.Tag = downloadFile;
				// The request ID is how the completion handler finds this item again.
				imageDownLoadItem.ID = backgroundTransferRequest.RequestId;
				if (App.Settings.Download.IsWifiOnly)
				{
					backgroundTransferRequest.TransferPreferences = TransferPreferences.AllowBattery;
				}
				else
				{
					backgroundTransferRequest.TransferPreferences = TransferPreferences.AllowCellularAndBattery;
				}
				backgroundTransferRequest.TransferStatusChanged += new EventHandler<BackgroundTransferEventArgs>(this.imageDownLoadRequest_TransferStatusChanged);
				try
				{
					// The item is tracked only if Add succeeds; if Add throws, it has already left
					// the queue.
					BackgroundTransferService.Add(backgroundTransferRequest);
					lock (this.syncLock)
					{
						this.downLoadingItems.Add(imageDownLoadItem);
					}
				}
				catch (Exception)
				{
				}
				// Progress counts dequeued items: with 10 images and 4 still queued, 6 gives 60
				// percent.
				this.ChangeItemDownloadPersent(this.currentSectionImageCount - this.currentSectionImageItems.Count);
				// Recurses to fill up to five running transfers.
				if (this.downLoadingItems.Count < 5)
				{
					this.BeginDownImages();
				}
			}
		}

		private void EndCurrentSectionDownload()
		{
			this.ChangeItemState(2);
			// Passing the full image count gives 100 percent, or 100 directly when there were no
			// images.
			this.ChangeItemDownloadPersent(this.currentSectionImageCount);
			this.GotoNextSection();
		}

		public void imageDownLoadRequest_TransferStatusChanged(object sender, BackgroundTransferEventArgs e)
		{
			BackgroundTransferRequest btr = e.Request;
			string requestID = btr.RequestId;
			string tag = btr.Tag;
			// Events that arrive after the run stopped, such as after Cancel, are ignored.
			if (this.status != DownloadStatus.Runing)
			{
				return;
			}
			switch (e.Request.TransferStatus)
			{
				case TransferStatus.WaitingForWiFi:
					this.status = DownloadStatus.WaitingForWiFi;
					this.SaveCache(this.currentSectionID, this.currentSectionType, this.currentSectionStatus);
					this.OnCleanUp();
					return;
				case TransferStatus.WaitingForExternalPower:
					this.status = DownloadStatus.WaitingForExternalPower;
					this.SaveCache(this.currentSectionID, this.currentSectionType, this.currentSectionStatus);
					this.OnCleanUp();
					return;
				case TransferStatus.WaitingForExternalPowerDueToBatterySaverMode:
					this.status = DownloadStatus.WaitingForExternalPowerDueToBatterySaverMode;
					this.SaveCache(this.currentSectionID, this.currentSectionType, this.currentSectionStatus);
					this.OnCleanUp();
					return;
				case TransferStatus.WaitingForNonVoiceBlockingNetwork:
					this.status = DownloadStatus.WaitingForNonVoiceBlockingNetwork;
					this.SaveCache(this.currentSectionID, this.currentSectionType, this.currentSectionStatus);
					this.OnCleanUp();
					break;
				case TransferStatus.Transferred:
					// If removal throws, the handler returns without moving the file or starting
					// the next image.
					try
					{
						BackgroundTransferService.Remove(btr);
						btr.Dispose();
					}
					catch (Exception)
					{
						return;
					}
					ImageDownLoadItem imageDownLoadItem = null;
					// The completed request is matched to its item by RequestId; an unknown ID
					// ends the handler.
					foreach (ImageDownLoadItem current in this.downLoadingItems)
					{
						if (current.ID.Equals(requestID))
						{
							imageDownLoadItem = current;
							break;
						}
					}
					if (imageDownLoadItem == null)
					{
						return;
					}
					lock (this.syncLock)
					{
						this.downLoadingItems.Remove(imageDownLoadItem);
					}
					// Takes the folder part of the store path: "a/b/c.jpg" gives "a/b".
					string path = imageDownLoadItem.StoreUrl.Substring(0, imageDownLoadItem.StoreUrl.LastIndexOf(Constants.DirectorySeparatorChar));
					using (IsolatedStorageFile userStoreForApplication = IsolatedStorageFile.GetUserStoreForApplication())
					{
						if (!userStoreForApplication.DirectoryExists(path))
						{
							userStoreForApplication.CreateDirectory(path);
						}
						// Moves the file from the Tag path to its store path only if nothing is
						// there yet; move errors are ignored.
						if (!userStoreForApplication.FileExists(imageDownLoadItem.StoreUrl))
						{
							try
							{
								userStoreForApplication.MoveFile(tag, imageDownLoadItem.StoreUrl);
							}
							catch
							{
							}
						}
					}
					// Starts the next image, or ends the section once nothing is left.
					this.BeginDownImages();
					break;
			}
		}
	}
}
