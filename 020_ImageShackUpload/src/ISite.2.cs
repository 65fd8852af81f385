using System.Collections.Generic;
using System.Drawing;

namespace ImageShackUpload
{
    /// <summary>
    /// One upload host; each member is called through this interface, so implementations may use
    /// explicit interface members.
    /// </summary>
    public interface ISite
    {
        /// <returns>the name of the image host</returns>
        string Name();
        /// <returns>whether or not a user needs a registered account</returns>
        bool AllowsGuests();
        /// <returns>the home page of the website</returns>
        string SiteUrl();
        /// <returns>instructions on how to obtain required usertokens, urls, etc.</returns>
        string GetTokenMethod();
        /// <returns>whether or not this interface can be used</returns>
        bool Enabled();
        /// <returns>a list of setting info for this image host</returns>
        List<AccountSettingObj> AccountSettings();
        /// <summary>
        /// Uploads an image to the website
        /// </summary>
        /// <param name="toUpload">The image to be uploaded</param>
        /// <param name="UserToken">The account information the interface requires (built earlier)</param>
        /// <returns>the response to be passed to ParseResponse</returns>
        string UploadImage(Image toUpload, string UserToken);
        /// <summary>
        /// Takes the string UploadImage returned and splits it into the page link and direct image
        /// link of an UploadedImage.
        /// </summary>
        UploadedImage ParseResponse(string response);

    }
}
