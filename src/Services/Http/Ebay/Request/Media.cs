/*
 * Wraps eBay Media operations for documents and videos. The create and get requests use the shared
 * flow: they name the operation on the RequestContext, set Content, await a typed RequestApi and
 * wrap the reply in a response stored in ApiResponse. The two upload requests bypass that flow.
 * They read a local file fully into memory and POST it through ApiClient.SendRequest to a MainAPI
 * path, returning null without sending anything when the file does not exist. Most requests also
 * record their input on a property before any call is made.
 */
using rensatro.Models.Ebay.Media;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class CreateDocumentRequest : EbayApiRequest
    {
        public CreateDocumentRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        /// <summary>
        /// Set to the caller's document at the start of Execute, so it holds the input even when
        /// the awaited call throws.
        /// </summary>
        public Document? Document { get; set; }

        public CreateDocumentResponse? ApiResponse { get; set; }

        /// <summary>
        /// Sends the document data to eBay
        /// </summary>
        public async Task<CreateDocumentResponse?> Execute(Document document)
        {
            Document = document;
            Context.SetApi(EbayAPICodeType.Media, "CreateDocument");
            Context.Content = document;
            // The reply is read back as a Document and kept in the response, apart from the
            // Document property above, which holds the input.
            var response = await RequestApi<Document>();
            ApiResponse = new CreateDocumentResponse
            {
                Document = response
            };
            return ApiResponse;
        }

        #endregion
    }

    public class CreateDocumentResponse : EbayApiResponse
    {
        public Document? Document { get; set; }
    }

    public class CreateVideoRequest : EbayApiRequest
    {
        public CreateVideoRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public VideoDetailsType? VideoDetails { get; set; }

        public CreateVideoResponse? ApiResponse { get; set; }

        /// <summary>
        /// Sends the video profile data to eBay
        /// </summary>
        public async Task<CreateVideoResponse?> Execute(VideoDetailsType videoDetails)
        {
            // Recorded before the request is sent, so it holds the input even if the await fails.
            VideoDetails = videoDetails;
            Context.SetApi(EbayAPICodeType.Media, "CreateVideo");
            Context.Content = videoDetails;
            var response = await RequestApi<VideoDetailsType>();
            ApiResponse = new CreateVideoResponse
            {
                VideoDetails = response
            };

            return ApiResponse;
        }

        #endregion
    }

    public class CreateVideoResponse : EbayApiResponse
    {
        public VideoDetailsType? VideoDetails { get; set; }
    }

    public class GetDocumentRequest : EbayApiRequest
    {
        public GetDocumentRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public string? DocumentID { get; set; }
        
        public GetDocumentResponse? ApiResponse { get; set; }

        /// <summary>
        /// Sends the document id to eBay
        /// </summary>
        public async Task<GetDocumentResponse?> Execute(string documentId)
        {
            DocumentID = documentId;
            Context.SetApi(EbayAPICodeType.Media, "GetDocument");
            // Content is a string dictionary rather than an anonymous object, with the single key
            // documentId. For example, documentId "d1" gives { "documentId": "d1" }.
            Context.Content = new Dictionary<string, string>{ { "documentId", documentId } };
            var response = await RequestApi<Document>();
            ApiResponse = new GetDocumentResponse
            {
                Document = response
            };
            return ApiResponse;
        }

        #endregion
    }

    public class GetDocumentResponse : EbayApiResponse
    {
        public Document? Document { get; set; }
    }

    public class  GetVideoRequest : EbayApiRequest
    {
        public GetVideoRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public string? VideoID { get; set; }

        public GetVideoResponse? ApiResponse { get; set; }

        /// <summary>
        /// Sends the video progile data request to eBay
        /// </summary>
        public async Task<GetVideoResponse?> Execute(string videoId)
        {
            VideoID = videoId;
            Context.SetApi(EbayAPICodeType.Media, "GetVideo");
            // Same shape as GetDocumentRequest, with the single key videoId.
            Context.Content = new Dictionary<string, string> { { "videoId", videoId } };
            var response = await RequestApi<VideoDetailsType>();
            ApiResponse = new GetVideoResponse
            {
                VideoDetails = response
            };

            return ApiResponse;
        }

        #endregion
    }

    public class GetVideoResponse : EbayApiResponse
    {
        public VideoDetailsType? VideoDetails { get; set; }
    }

    public class UploadDocumentRequest : EbayApiRequest
    {
        public UploadDocumentRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public string? DocumentID { get; set; }

        public UploadDocumentResponse? ApiResponse { get; set; }
        #endregion

        /// <summary>
        /// Sends the document id and document file to eBay
        /// </summary>
        public async Task<UploadDocumentResponse?> Execute(string documentId, string path)
        {
            // Returns null before any request when the path does not exist, leaving DocumentID and
            // ApiResponse unchanged.
            if (!System.IO.File.Exists(path))
                return null;

            DocumentID = documentId;
            // Skips Context and RequestApi and builds a POST resource on the MainAPI host whose
            // path embeds the id; for example, documentId "d1" gives
            // /v2/ebay/api/media/document/d1/upload. The whole file is read into memory as
            // Content, and the first tuple element is discarded.
            var (_, document) = await ApiClient.SendRequest<Document>(new RequestResource(APIHostCodeType.MainAPI, $"/v2/ebay/api/media/document/{documentId}/upload")
            {
                Method = HttpMethod.POST,
                FileDetails = new FileContentDetails("document", "document"),
                Content = System.IO.File.ReadAllBytes(path)
            });
            ApiResponse = new UploadDocumentResponse
            {
                Document = document
            };
            return ApiResponse;
        }
    }

    public class UploadDocumentResponse : EbayApiResponse
    {
        public Document? Document { get; set; }
    }

    public class UploadVideoRequest : EbayApiRequest
    {
        public UploadVideoRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public string? VideoID { get; set; }

        public UploadVideoResponse? ApiResponse { get; set; }
        #endregion
        
        /// <summary>
        /// Sends the video file to eBay
        /// </summary>
        public async Task<UploadVideoResponse?> Execute(string videoPath)
        {
            // Uses the same existence guard as the document upload: a missing file yields null,
            // and no request is made.
            if (!System.IO.File.Exists(videoPath))
                return null;

            // The upload path is fixed and contains no id. The file bytes go out with
            // FileContentDetails built from "video", and the VideoDetailsType in the tuple becomes
            // the response.
            var (_, videoDetails) = await ApiClient.SendRequest<VideoDetailsType>(new RequestResource(APIHostCodeType.MainAPI, "/v2/ebay/api/media/video/upload")
            {
                Method = HttpMethod.POST,
                FileDetails = new FileContentDetails("video", "video"),
                Content = System.IO.File.ReadAllBytes(videoPath)
            });

            ApiResponse = new UploadVideoResponse
            {
                VideoDetails = videoDetails
            };

            return ApiResponse;
        }
    }
    public class UploadVideoResponse : EbayApiResponse
    {
        public VideoDetailsType? VideoDetails { get; set; }
    }
}
