/*
 * Turns each data request into one call on the inherited network provider and unwraps the reply.
 * Each method builds an anonymous request body, or for GetTaragemAsync a URL suffix, and sends it
 * to an address from EndpointsUri. All but GetHadithTranslationsAsync then check both the reply
 * and its GridData. Depending on the method, callers get the bare GridData or the whole
 * BaseResponse, so its other fields stay reachable. A null reply or a null GridData comes back as
 * null, not as an error, and the class keeps no state besides the provider, so calls need no set
 * order.
 */
using WeltaTra.Dtos;
using WeltaTra.NetworkLayer;
using WeltaTra.NetworkLayer.Providers;
using WeltaTra.NetworkLayer.URIs;
using BaseResponse = WeltaTra.NetworkLayer.BaseResponse;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WeltaTra.BusinessContexts
{
    /// <summary>
    /// Declares no fields; every method works through _networkProvider, which is inherited, and
    /// exceptions from it reach the caller unchanged.
    /// </summary>
    public class DataContext : BaseContext
    {
        /// <summary>
        /// Hands the provider to BaseContext, which is where the _networkProvider used by every
        /// method below comes from.
        /// </summary>
        public DataContext(INetworkProvider networkProvider) : base(networkProvider)
        {
        }
        /// <summary>
        /// Posts an empty body and hands back GridData typed as IEnumerable, or null when there is
        /// nothing to unwrap.
        /// </summary>
        public async Task<IEnumerable<IndexBookDto>> GetIndexBooksAsync()
        {
            try
            {
                IEnumerable<IndexBookDto> returned = null;

                // PostAsync is typed with List<IndexBookDto>, so GridData on the reply is that
                // list and can be returned as is.
                var result = await _networkProvider.PostAsync<List<IndexBookDto>>(EndpointsUri.GetIndexBooksURI,
                    new { });
                // Both checks are needed: the reply itself may be null, and a reply whose GridData
                // is null also yields null, so callers must treat null as no data rather than
                // expect an empty sequence.
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result.GridData.AsEnumerable();
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace, so
                // this catch changes nothing the caller sees; every method below ends the same
                // way.
                throw;
            }
        }
        /// <summary>
        /// The body carries catid as an int, whereas GetCatBooksAsync sends it as a string; for
        /// catid 5 the property is the number 5 here and the text "5" there.
        /// </summary>
        public async Task<IEnumerable<BookDto>> GetSharhBooksAsync(int catid)
        {
            try
            {
                IEnumerable<BookDto> returned = null;

                var result = await _networkProvider.PostAsync<List<BookDto>>(EndpointsUri.GetSharhBooksURI,
                    new { catid });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result.GridData.AsEnumerable();
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Unlike its neighbours, this method uses GET and returns the whole BaseResponse rather
        /// than the bare list.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<TaragemDto>>> GetTaragemAsync(string name_startWith)
        {
            try
            {
                BaseResponse.BaseResponse<List<TaragemDto>> returned = null;

                // name_startWith is appended directly to the base URI, e.g. "ab" yields
                // GetTaragemURI followed by "ab"; a null value leaves just the base URI, since
                // string concatenation treats null as empty.
                var result = await _networkProvider.GetAsync<List<TaragemDto>>(EndpointsUri.GetTaragemURI + name_startWith);
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// catid is converted to a string before it goes into the body.
        /// </summary>
        public async Task<IEnumerable<BookDto>> GetCatBooksAsync(int catid)
        {
            try
            {
                IEnumerable<BookDto> returned = null;

                var result = await _networkProvider.PostAsync<List<BookDto>>(EndpointsUri.GetCatBooksURI,
                    new { catid = catid.ToString() });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result.GridData.AsEnumerable();
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Posts to the same GetCatBooksURI as GetCatBooksAsync but with an empty body, so no catid
        /// is sent at all.
        /// </summary>
        public async Task<IEnumerable<BookDto>> GetAllCatBooksAsync()
        {
            try
            {
                IEnumerable<BookDto> returned = null;

                var result = await _networkProvider.PostAsync<List<BookDto>>(EndpointsUri.GetCatBooksURI,
                    new { });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result.GridData.AsEnumerable();
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sends both ids as strings and returns the full response when GridData is present.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<BookChapterBabDto>>> GetSharhChaptersAsync(int catid, int bookId)
        {
            try

            {
                BaseResponse.BaseResponse<List<BookChapterBabDto>> returned = null;

                var result = await _networkProvider.PostAsync<List<BookChapterBabDto>>(EndpointsUri.GetSharhChaptersURI,
                    new { catid = catid.ToString(), bookId = bookId.ToString() });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// The body nests filters under searchCriteria and paging under pagerInfo.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<BookChapterBabDto>>> GetBookChaptersAsync(int catid, int pageNumber)
        {
            try
            {
                BaseResponse.BaseResponse<List<BookChapterBabDto>> returned = null;

                // pageNumber is sent as the PageSize string and PageIndex is fixed at 0, so each
                // call asks for the first page sized by pageNumber; pageNumber 20 sends PageSize
                // "20", PageIndex 0.
                var result = await _networkProvider.PostAsync<List<BookChapterBabDto>>(EndpointsUri.GetBookChaptersURI,
                    new
                    {
                        searchCriteria = new
                        {
                            catid = catid.ToString(),
                        },
                        pagerInfo = new
                        {
                            PageSize = pageNumber.ToString(),
                            PageIndex = 0
                        }
                    });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Same paging shape as GetBookChaptersAsync, but catid and chapterid go into
        /// searchCriteria as ints, not strings.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<BookChapterBabDto>>> GetBookBabsAsync(int catid, int chapterid, int pageNumber)
        {
            try
            {
                BaseResponse.BaseResponse<List<BookChapterBabDto>> returned = null;

                var result = await _networkProvider.PostAsync<List<BookChapterBabDto>>(EndpointsUri.GetBookBabsURI,
                    new
                    {
                        searchCriteria = new
                        {
                            catid,
                            chapterid
                        },
                        pagerInfo = new
                        {
                            PageSize = pageNumber.ToString(),
                            PageIndex = 0
                        }
                    });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// The parameter names differ from the body names: bookid is sent as bookId and babid as
        /// chapterid, with catid unchanged; paging again puts pageNumber in PageSize as a string,
        /// at PageIndex 0.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<SharhDto>>> GetSharhAhadithAsync(int catid, int bookid, int babid, int pageNumber)
        {
            try
            {
                BaseResponse.BaseResponse<List<SharhDto>> returned = null;

                var result = await _networkProvider.PostAsync<List<SharhDto>>(EndpointsUri.GetSharhAhadithURI,
                    new
                    {
                        searchCriteria = new
                        {
                            bookId = bookid,
                            chapterid = babid,
                            catid
                        },
                        pagerInfo = new
                        {
                            PageSize = pageNumber.ToString(),
                            PageIndex = 0
                        }
                    });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Posts a flat body with no pagerInfo, mapping catid to SelectedCatId, babid to SelBabId
        /// and chapterid to SelectedChapterId.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<FullHadithDto>>> GetBookBabAhadithAsync(int catid, int chapterid, int babid, int pageNumber)
        {
            try
            {
                BaseResponse.BaseResponse<List<FullHadithDto>> returned = null;

                var result = await _networkProvider.PostAsync<List<FullHadithDto>>(EndpointsUri.GetBookBabsAhadithURI,
                    new { SelectedCatId = catid, SelBabId = babid, SelectedChapterId = chapterid });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Posts to GetBookBabsAhadithURI, the same address as GetBookBabAhadithAsync, but the body
        /// carries Hadith_Text and CategoryID instead of the selection ids.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<FullHadithDto>>> SearchAhadithAsync(string txt, int catid)
        {
            try
            {
                BaseResponse.BaseResponse<List<FullHadithDto>> returned = null;

                var result = await _networkProvider.PostAsync<List<FullHadithDto>>(EndpointsUri.GetBookBabsAhadithURI,
                    new { Hadith_Text = txt, CategoryID = catid });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// The search text sits inside searchCriteria, and page is sent as an int PageSize, not as
        /// a string as in the paged methods above; PageIndex stays 0.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<FullHadithDto>>> SearchAhadithTxtAsync(string txt, int page)
        {
            try
            {
                BaseResponse.BaseResponse<List<FullHadithDto>> returned = null;

                var result = await _networkProvider.PostAsync<List<FullHadithDto>>(EndpointsUri.SearchAhadithTxtURI,
                    new { searchCriteria = new { Hadith_Text = txt }, pagerInfo = new { PageSize = page, PageIndex = 0 } });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Skips the GridData envelope: PlainPostAsync returns raw text, which is deserialized here
        /// into the DTO with Json.NET.
        /// </summary>
        public async Task<HadithTranslationsDto> GetHadithTranslationsAsync(int selid)
        {
            try
            {
                var result = await _networkProvider.PlainPostAsync<HadithTranslationsDto>(EndpointsUri.GetHadithTranslationsURI,
                new { selid });
                // A null reply short-circuits to null before deserialization is attempted.
                if (result != null)
                {
                    HadithTranslationsDto res = JsonConvert.DeserializeObject<HadithTranslationsDto>(result);

                    return res;
                }

                return null;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns GridData as the List itself rather than wrapping it as IEnumerable or returning
        /// the whole response.
        /// </summary>
        public async Task<List<TakhreegDto>> GetTakhreegAsync(int selid)
        {
            try
            {
                List<TakhreegDto> returned = null;

                var result = await _networkProvider.PostAsync<List<TakhreegDto>>(EndpointsUri.GetTakhreegURI,
                    new { selid });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result.GridData;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// GridData here is a single StatisticDto, not a list.
        /// </summary>
        public async Task<StatisticDto> GetStatisticAsync()
        {
            try
            {
                StatisticDto returned = null;

                var result = await _networkProvider.PostAsync<StatisticDto>(EndpointsUri.GetStatisticsURI,
                    new { LimitDate = "2017-02-24T05:00:25Z" });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result.GridData;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sends selid and catid as ints and returns the whole BaseResponse, keeping its fields
        /// beyond GridData available to the caller.
        /// </summary>
        public async Task<BaseResponse.BaseResponse<List<SharhDto>>> GetOtherShorohAsync(int selid, int catid)
        {
            try
            {
                BaseResponse.BaseResponse<List<SharhDto>> returned = null;

                var result = await _networkProvider.PostAsync<List<SharhDto>>(EndpointsUri.GetOtherShoroh,
                    new { selid, catid });
                if (result != null)
                {
                    if (result.GridData != null)
                    {
                        returned = result;
                    }
                }

                return returned;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
