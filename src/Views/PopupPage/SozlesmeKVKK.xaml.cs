/*
 * Shows a popup page with a long Turkish personal-data notice and lets the user close it or accept
 * it. The constructor loads the XAML, then fills the web view with a fixed HTML string, so the
 * text lives in code and not in a file or on a server. Each of the two button handlers clears the
 * app-wide busy flag and sends one MessagingCenter message under the key "SozlesmeKVKK" with a
 * bool: false for close and true for accept. It then pops the popup. Whatever page opened this
 * popup has to subscribe with the sender type SozlesmeKVKK, the bool argument and the same key to
 * learn the outcome. If the popup is dismissed any other way, no message is sent.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SozlesmeKVKK : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Takes no arguments: the notice text is the same for every user, so each new instance
        /// renders the same content.
        /// </summary>
        public SozlesmeKVKK()
        {
            // This must run first, because it creates the controls named in XAML, including
            // wvBrowser; touching wvBrowser before this call would find it null.
            InitializeComponent();

            // A verbatim string holds the whole notice as an HTML fragment. Attribute values use
            // single quotes and the visible quotes are typographic ones, so no ASCII double quote
            // appears that would need doubling inside @"...". The source indentation and the
            // trailing blank lines become part of the string, but HTML collapses that whitespace
            // when it renders. Entities such as &nbsp; and tags such as <br /> are passed through
            // as written, and the web view interprets them. Editing the text means keeping it
            // valid HTML and never adding a bare double quote.
            string STR_HTML = @"<p><strong>AYDINLATMA METNİ</strong></p>
                            <p>Bu aydınlatma metni, 6698 sayılı Kişisel Verilerin Korunması Kanunu (“Kanun”) kapsamında, ZalvarenGrup Yazılım ve Bilişim Teknolojileri Tic. Ltd. Şti. veri sorumlusu sıfatıyla hareket ettiği hallerde, Kanun’un 10.maddesine uygun olarak, gerçek kişilere (“Veri Sahibi”), kişisel verilerinin toplanma, işlenme, saklanma, korunma ve imha süreç, şekil ve amaçları ile Kanun uyarınca haklarına ve haklarını kullanma yöntemlerine ilişkin bilgi verilmesi amacıyla hazırlanmıştır.</p>
                            <p>Veri sorumlusu: ZalvarenGrup Yazılım ve Bilişim Teknolojileri Tic. Ltd. Şti.</p>
                            <p><br />Adres: Örnek Mah. 100.Cadde Örnek Plaza Kat:1 No:1, 00000 Merkez/Örnekşehir<br />Tel: +90 (000) 000 00 00<br />Web sitesi: <a href='http://www.sirket.example'>www.sirket.example</a></p>
                            <p><br /><strong>1.Kişisel verilerinizi hangi amaçlarla işliyoruz?</strong></p>
                            <p><br />Veri sorumlusu olarak kişisel verilerinizi aşağıdaki amaçlarla işleyebilmekteyiz:</p>
                            <ul>
                                <li>Sözleşmelerin müzakeresi, akdedilmesi ve ifası,</li>
                                <li>&nbsp;Ürün ve hizmetlerin sunulabilmesi,</li>
                                <li>&nbsp;Sunulan ürün ve hizmetlerin taleplere uygun olarak özelleştirilmesi; müşteri ihtiyaçları, yasal ve teknik gelişmeler sebebiyle güncellenmesi, geliştirilmesi,</li>
                                <li>Sunulan ürün ve hizmetler özelinde, sistemlere kullanıcı tanımlamalarının yapılması,</li>
                                <li>Çağrı merkezi ve uzaktan destek hizmetlerinin sağlanması, çağrı sayısı ve içerik takibi,</li>
                                <li>Yeni veya mevcut ürün, hizmet ve kampanyaların duyurulması, satış ve pazarlama faaliyetlerinin yürütülmesi,</li>
                                <li>&nbsp;Pazar araştırması yapılması,</li>
                                <li>İstatistik oluşturulması ve kullanımların analiz edilmesi,</li>
                                <li>&nbsp;Ürün, hizmet ve servis bedellerinin ödenmesi, tahsil edilmesi, tahsilat yönteminin seçilmesi,</li>
                                <li>İrtibat/iletişim sağlanması,</li>
                                <li>İşbirliği yapılan firmalar, tedarikçiler, yeniden satıcılar ve hizmet alınan firmalarla olan ticari ilişkilerin yürütülmesi,</li>
                                <li>İşbirliği çerçevesinde raporlama yapılması,</li>
                                <li>Yeniden satıcıların iş ortaklığı başvuru sürecinin değerlendirilmesi,</li>
                                <li>Şirketin ticari stratejilerinin geliştirilmesi ve planlarının yapılması,</li>
                                <li>ZalvarenGrup Yazılım tarafından memnuniyet ölçümü anketleri için iletişim kurulması,</li>
                                <li>Anlaşmalı web sitelerinden ve kurumlardan yapılan alışverişlerde indirim sağlanması,</li>
                                <li>&nbsp;ZalvarenGrup Yazılım tarafından düzenlenen etkinliklerde/eğitimlerde katılımcı kaydının oluşturulması, sertifikaların/katılım belgelerinin düzenlenmesi, ödül/hediye sahiplerinin belirlenmesi ve ödül/hediyelerin teslimi,</li>
                                <li>&nbsp;Adli/idari süreçlerin yönetimi, kamu kurum kuruşlarından gelen taleplere cevap verilmesi, yasal düzenlemelere bağlı olarak hukuki yükümlülüklerin yerine getirilmesi, hukuki uyuşmazlıkların çözümlenmesi,</li>
                                <li>&nbsp;Yatırımcı ilişkilerinin yürütülmesi,</li>
                                <li>&nbsp;Şirketin başka bir şirket ile birleşmesi, bölünmesi, tamamının veya bir kısmının devredilmesi halinde bu hukuki işlemden doğan sonuçların temin edilmesi,</li>
                                <li>&nbsp;Sosyal medya paylaşımlarında Logo Grubu şirketleri çalışanların, Gerçek Kişi Yeniden Satıcı/Müşterilerin, Yeniden Satıcı/Müşteri İlgililerinin tanıtılması,</li>
                                <li>&nbsp;İş görüşmelerinin yürütülmesi, iş başvurularının değerlendirilmesi,</li>
                                <li>İş ilişkisinin/sözleşmesinin kurulması, yürütülmesi ve sonlandırılması,</li>
                                <li>&nbsp;ZalvarenGrup Yazılım çalışanlarının iş sözleşmelerinden doğan asıl ve yan haklardan yararlandırılması, performansının ve çalışmalarının değerlendirilmesi,</li>
                                <li>&nbsp;Çalışanlara kullanıcı hesabı açılması, şirket içi kimlik ve yemek kartı verilmesi,</li>
                                <li>&nbsp;Şirket çalışanlarının ulaşım organizasyonunun sağlanması, şirket havuz araçlarının takibi,</li>
                                <li>&nbsp;Şirket adına bir organizasyona katılım olması durumunda, katılımcı kaydının oluşturulması,</li>
                                <li>&nbsp;Çalışanların eğitimlere katılım ve sertifika kayıtlarının oluşturulması,</li>
                                <li>&nbsp;Ziyaretçi kayıtlarının oluşturulması ve takibi,</li>
                                <li>Şirketin iç ve çevre güvenliği ile Web Sitesi’nin ve Uygulamalar’ın güvenliğinin sağlanması,</li>
                                <li>&nbsp;Web Sitesi’nin kullanım analizi,</li>
                                <li>&nbsp;Kişisel veri envanterinin oluşturulması,</li>
                                <li>&nbsp;Kişisel verilere ilişkin olanlar dahil, yazılı, sözlü veya elektronik olarak iletilen tüm soru, talep, öneri, şikâyet ve başvuruların değerlendirilmesi, bunlara cevap verilmesi.</li>
                            </ul>
                            <p><strong>2.İşlenen kişisel verilerinizi kimlere hangi amaçlarla aktarıyoruz?</strong></p>
                            <ul>
                                <li>Kişisel verileriniz, yukarıda 1 maddede belirttiğimiz amaçlar kapsamında ve kanun ve kişisel verilere ilişkin yürürlükte bulunan diğer emredici mevzuat hükümlerine uygun olarak, yurt içinde veya yurt dışındaki aşağıda belirtilen üçüncü kişilere aktarılabilmektedir:</li>
                                <li>&nbsp;Danışmanlar</li>
                                <li>&nbsp;Denetim firmaları</li>
                                <li>&nbsp;Hizmet alınan firmalar</li>
                                <li>&nbsp;İşbirliği yapılan firmalar(Çözüm Ortağı ve Bayiler)</li>
                                <li>&nbsp;Müşteriler</li>
                                <li>&nbsp;Pay sahipleri</li>
                                <li>&nbsp;Tedarikçiler</li>
                                <li>&nbsp;Teknopark yönetimi (Yönetici şirket)</li>
                                <li>&nbsp;Bankalar ve finans kuruluşları</li>
                                <li>&nbsp;Yargısal merciler ve kamu otoriterleri</li>
                                <li>&nbsp;Yeniden satıcılar</li>
                                <li>&nbsp;Merkezi Kayıt Kuruluşu, Kamuyu Aydınlatma Platformu, Borsa İstanbul A.Ş., Saklama Kuruluşları, Sermaye Piyasası Kurulu</li>
                            </ul>
                            <p><strong>3. Kişisel veri toplama yöntemlerimiz ve toplamamızın hukuki sebepleri nelerdir?</strong></p>
                            <p>Kişisel verilerinizi; Politikanın, Kanunun ve ilgili sair mevzuatın düzenlemelerine uygun olarak, yazılı, sözlü, elektronik yollardan, görüntü/ses kaydı yoluyla veya fiziksel olarak sizinle karşı karşıya gelmek suretiyle toplayabiliyor ve işleyebiliyoruz.</p>
                            <p>Veri toplama sürecimiz; i) Web Sitesi, mobil uygulamalar, e-posta, işe alım portalları dahil üçüncü şahıslara ait dijital mecralar veya yazılım üzerinden; ii) sözleşmeler, başvurular, formlar, çağrı merkezi, uzaktan destek, satış ve pazarlama birimi, Web Siteleri’ ndeki çerezler, kartvizit, telefon gibi vasıtalar aracılığıyla; veya iii) Veri Sahibi<br />ile yüz yüze yapılan görüşmeler aracılığıyla gerçekleşebilmektedir.</p>
                            <p><strong>4 Veri sahibi olarak haklarınız nelerdir?</strong></p>
                            <p>Kanun’un 11 maddesi uyarınca, veri sahibi olarak şirketimize başvurarak kendinizle ilgili;&nbsp;</p>
                            <ul>
                                <li>Verilerinizin işlenip işlenmediğini öğrenme,</li>
                                <li>Verileriniz işlenmişse buna ilişkin bilgi talep etme,</li>
                                <li>Verilerin işlenme amacını ve bunların amacına uygun kullanılıp kullanılmadığını öğrenme,</li>
                                <li>&nbsp;Yurt içinde veya yurt dışında Verilerin aktarıldığı üçüncü kişileri bilme,</li>
                                <li>&nbsp;Verilerin eksik veya yanlış işlenmiş olması hâlinde bunların düzeltilmesini ve bu kapsamda yapılan işlemin</li>
                                <li>Verilerin aktarıldığı üçüncü kişilere bildirilmesini isteme,</li>
                                <li>&nbsp;Kanun ve ilgili diğer mevzuat hükümlerine uygun olarak işlenmiş olmasına rağmen, işlenmesini gerektiren sebeplerin ortadan kalkması hâlinde Verilerin silinmesini veya yok edilmesini ve bu kapsamda yapılan işlemin<br />Verilerin aktarıldığı üçüncü kişilere bildirilmesini isteme,</li>
                                <li>İşlenen Verilerin münhasıran otomatik sistemler vasıtasıyla analiz edilmesi suretiyle kişinin kendisi aleyhine bir sonucun ortaya çıkmasına itiraz etme,&nbsp;</li>
                                <li>Verilerin kanuna aykırı olarak işlenmesi sebebiyle zarara uğramanız hâlinde zararın giderilmesini talep etme,haklarına sahipsiniz.<br />Ancak Kişisel Verilerin Korunması Kanunu’nun 28/2. maddesi hükmü gereği aşağıdaki hallerde zararın giderilmesini talep etme hakkınız hariç yukarıda sayılan haklarınızı kullanamazsınız:</li>
                                <li>Kişisel veri işlemenin suç işlenmesinin önlenmesi veya suç soruşturması için gerekli olması.</li>
                                <li>İlgili kişinin kendisi tarafından alenileştirilmiş kişisel verilerin işlenmesi.</li>
                                <li>&nbsp;Kişisel veri işlemenin kanunun verdiği yetkiye dayanılarak görevli ve yetkili kamu kurum ve kuruluşları ile kamu kurumu niteliğindeki meslek kuruluşlarınca, denetleme veya düzenleme görevlerinin yürütülmesi ile disiplin soruşturma veya kovuşturması için gerekli olması.</li>
                                <li>Kişisel veri işlemenin bütçe, vergi ve mali konulara ilişkin olarak Devletin ekonomik ve mali çıkarlarının korunması için gerekli olması.</li>
                            </ul>
                            <p></p>
                            <p>Haklarınızı kullanmak istemeniz durumunda, aşağıdaki linke tıklayarak edinebileceğiniz formu doldurarak, ıslak imzalı formu, şirketimizin “Örnek Mah. 100.Cadde Örnek Plaza Kat:1 No:1,<br />00000 Merkez/Örnekşehir” adresine noter aracılığıyla gönderebilir veya aynı adrese bizzat ya da vekili aracılığıyla elden ulaştırabilirsiniz.</p>
                            <p><br />Kimliğinizi tevsik edici belgelerin, varsa talebinizi destekleyici belgelerin, bu hakkınızı vekiliniz aracılığıyla kullanmak istemeniz durumunda, özel yetkiyi içeren vekaletname suretinin formun ekinde iletilmesi zorunludur.</p>
                            <p>Form ile gönderilen talepleriniz, talebin niteliğine göre en kısa sürede ve en geç otuz gün içinde ücretsiz olarak cevaplandırılacaktır. Ancak, işlemin ayrıca bir maliyeti gerektirmesi hâlinde, Kurul tarafından belirlenen tarifedeki ücret alınabilir.</p>
                            <p>Başvuruda; bilgilerin eksik veya yanlış paylaşılması, talebin açık ve anlaşılır bir şekilde dile getirilmemiş olması,talebi destekleyici nitelikteki belgelerin hiç veya gereği gibi iletilmemesi, vekil suretiyle yapılan başvurularda vekaletname suretinin eklenmemesi gibi durumlarda, taleplerinizi karşılamakta güçlük yaşayabiliriz ve araştırma sürecinde gecikmeler olabilir. Bu nedenle haklarınızın kullanımında bu hususlara riayet etmeniz önem arz etmektedir. Aksi durumda yaşanacak gecikmelerden şirketimiz sorumlu olmayacaktır. Hatalı, gerçeğe/hukuka<br/>aykırı, kötü niyetli başvurular karşısında şirketimizin yasal hakları saklıdır.</p>

                            ";

            // HtmlWebViewSource renders the string as a page instead of loading a URL. The string
            // has no html or body wrapper, so the platform web view supplies the document around
            // the fragment. Assigning Source replaces anything the web view showed before.
            wvBrowser.Source = new HtmlWebViewSource { Html = STR_HTML };

        }

        /// <summary>
        /// Close handler: it reports the refusal with false, so a listener can tell it apart from
        /// acceptance, which uses the same key. It is async void because it is an event handler, so
        /// the button does not wait for the pop to finish.
        /// </summary>
        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {

            // Clears the static busy flag on App, so a caller that set it while the popup was open
            // is not left in a busy state after the popup goes away.
            App.IsBusy = false;
            // The generic arguments, the sender type SozlesmeKVKK and the payload type bool, plus
            // the key "SozlesmeKVKK" must all match a subscriber's Subscribe call, or that
            // subscriber is not called. The message goes out before the pop, so listeners hear the
            // result while the popup is still on the stack.
            MessagingCenter.Send<SozlesmeKVKK, bool>(this, "SozlesmeKVKK", false);

            // Pops the topmost popup with animation (true). This closes this page only while it is
            // the last popup pushed. Nothing after this await touches the page, so the handler has
            // no more work once the popup is gone.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);

        }

        /// <summary>
        /// Accept handler: it has the same three steps as the close handler, in the same order, and
        /// differs only in sending true. Changes to the flag, the message or the pop should be made
        /// to both handlers so they stay alike.
        /// </summary>
        private async void BtnKabulSozlesme_Clicked(object sender, EventArgs e)
        {
            // Clears the busy flag before notifying, so a subscriber that reads App.IsBusy during
            // the message already sees false.
            App.IsBusy = false;
            // Sends true under the same key and types as the close handler. A subscriber such as a
            // sign-up page receives true here and false from the close button, and can keep a
            // consent flag from that one value.
            MessagingCenter.Send<SozlesmeKVKK, bool>(this, "SozlesmeKVKK", true);

            // Removes the popup last, after the flag and the message are done; if the pop throws,
            // the listeners have already seen the acceptance.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);

        }
    }
}
