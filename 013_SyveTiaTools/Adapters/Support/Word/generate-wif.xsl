<?xml version="1.0" encoding="UTF-8"?>
<!--
  generate-wif.xsl: Word .docx (document part with its styles, numbering and notes parts merged in
  by WordDocxHandler) to WIF, the document form the engine's stages read.
  WIF: wwdoc:Document / wwdoc:Styles (paragraph, character and table styles) and wwdoc:Content
  (wwdoc:Paragraph with wwdoc:TextRun / wwdoc:Text, wwdoc:Table with rows and cells, wwdoc:Frame for
  pictures with its 'document' facet, wwdoc:Note for foot- and endnotes). The Link, Marker,
  IndexMarker, Number and Conditions elements that WordDocxHandler adds are already WIF and are
  copied as they are.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:wwdoc="urn:SyveTia-Document-Schema"
                xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"
                xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"
                xmlns:wp="http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"
                xmlns:a="http://schemas.openxmlformats.org/drawingml/2006/main"
                xmlns:v="urn:schemas-microsoft-com:vml"
                xmlns:wwfiles="urn:SyveTia-Engine-Files-Schema"
                xmlns:wwfilesystem="urn:SyveTia-XSLT-Extension-FileSystem"
                exclude-result-prefixes="w r wp a v wwfiles wwfilesystem">

 <xsl:output method="xml" encoding="UTF-8" indent="no" />

 <!-- Path of the document being converted, and of the document information file beside it. -->
 <xsl:param name="ParameterBinWifPath" select="''" />
 <xsl:param name="ParameterDocInfoPath" select="''" />

 <xsl:key name="wwdoc-style-by-id" match="/w:document/w:styles/w:style" use="@w:styleId" />
 <xsl:key name="wwdoc-footnote-by-id" match="/w:document/w:footnotes/w:footnote" use="@w:id" />
 <xsl:key name="wwdoc-endnote-by-id" match="/w:document/w:endnotes/w:endnote" use="@w:id" />

 <xsl:variable name="GlobalDefaultParagraphStyle" select="/w:document/w:styles/w:style[@w:type = 'paragraph'][@w:default = '1'][1]" />

 <!-- Display name of a style, by its id: the display name the adapter put first in a built-in
      style's aliases (E_P_U_B_L_I_S_H_E_R_<display name>), else the style's name, else the id. -->
 <xsl:template name="wwdoc-style-name">
  <xsl:param name="ParamStyleId" />
  <xsl:variable name="VarStyle" select="key('wwdoc-style-by-id', $ParamStyleId)[1]" />
  <xsl:variable name="VarDisplayName" select="substring-before(concat(substring-after($VarStyle/w:aliases/@w:val, 'E_P_U_B_L_I_S_H_E_R_'), ','), ',')" />
  <xsl:choose>
   <xsl:when test="string-length($VarDisplayName) &gt; 0">
    <xsl:value-of select="$VarDisplayName" />
   </xsl:when>
   <xsl:when test="string-length($VarStyle/w:name/@w:val) &gt; 0">
    <xsl:value-of select="$VarStyle/w:name/@w:val" />
   </xsl:when>
   <xsl:otherwise>
    <xsl:value-of select="$ParamStyleId" />
   </xsl:otherwise>
  </xsl:choose>
 </xsl:template>

 <xsl:template match="/">
  <wwdoc:Document path="{$ParameterBinWifPath}">
   <wwdoc:Styles>
    <wwdoc:ParagraphStyles>
     <xsl:apply-templates select="/w:document/w:styles/w:style[@w:type = 'paragraph']" mode="wwdoc-style">
      <xsl:with-param name="ParamElementName" select="'ParagraphStyle'" />
     </xsl:apply-templates>
    </wwdoc:ParagraphStyles>
    <wwdoc:CharacterStyles>
     <xsl:apply-templates select="/w:document/w:styles/w:style[@w:type = 'character']" mode="wwdoc-style">
      <xsl:with-param name="ParamElementName" select="'CharacterStyle'" />
     </xsl:apply-templates>
    </wwdoc:CharacterStyles>
    <wwdoc:TableStyles>
     <xsl:apply-templates select="/w:document/w:styles/w:style[@w:type = 'table']" mode="wwdoc-style">
      <xsl:with-param name="ParamElementName" select="'TableStyle'" />
     </xsl:apply-templates>
    </wwdoc:TableStyles>
   </wwdoc:Styles>
   <wwdoc:Content>
    <xsl:apply-templates select="/w:document/w:body/*" />
   </wwdoc:Content>
  </wwdoc:Document>
 </xsl:template>

 <!-- Styles -->
 <xsl:template match="w:style" mode="wwdoc-style">
  <xsl:param name="ParamElementName" />
  <xsl:element name="wwdoc:{$ParamElementName}" namespace="urn:SyveTia-Document-Schema">
   <xsl:attribute name="name">
    <xsl:call-template name="wwdoc-style-name">
     <xsl:with-param name="ParamStyleId" select="@w:styleId" />
    </xsl:call-template>
   </xsl:attribute>
   <xsl:attribute name="id"><xsl:value-of select="@w:styleId" /></xsl:attribute>
   <xsl:if test="w:basedOn/@w:val">
    <xsl:attribute name="basedon">
     <xsl:call-template name="wwdoc-style-name">
      <xsl:with-param name="ParamStyleId" select="w:basedOn/@w:val" />
     </xsl:call-template>
    </xsl:attribute>
   </xsl:if>
   <xsl:call-template name="wwdoc-style-block">
    <xsl:with-param name="ParamParagraphProperties" select="w:pPr" />
    <xsl:with-param name="ParamRunProperties" select="w:rPr" />
   </xsl:call-template>
  </xsl:element>
 </xsl:template>

 <!-- Formatting as name/value attributes; empty blocks are dropped by the normalizer. -->
 <xsl:template name="wwdoc-style-block">
  <xsl:param name="ParamParagraphProperties" select="/.." />
  <xsl:param name="ParamRunProperties" select="/.." />
  <wwdoc:Style>
   <xsl:if test="$ParamParagraphProperties/w:jc/@w:val">
    <wwdoc:Attribute name="text-align" value="{$ParamParagraphProperties/w:jc/@w:val}" />
   </xsl:if>
   <xsl:if test="$ParamParagraphProperties/w:outlineLvl/@w:val">
    <wwdoc:Attribute name="outline-level" value="{$ParamParagraphProperties/w:outlineLvl/@w:val + 1}" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:b[not(@w:val) or @w:val = '1' or @w:val = 'true' or @w:val = 'on']">
    <wwdoc:Attribute name="font-weight" value="bold" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:i[not(@w:val) or @w:val = '1' or @w:val = 'true' or @w:val = 'on']">
    <wwdoc:Attribute name="font-style" value="italic" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:u[@w:val and @w:val != 'none']">
    <wwdoc:Attribute name="text-decoration" value="underline" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:strike[not(@w:val) or @w:val = '1' or @w:val = 'true' or @w:val = 'on']">
    <wwdoc:Attribute name="text-decoration" value="line-through" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:vertAlign/@w:val = 'superscript' or $ParamRunProperties/w:vertAlign/@w:val = 'subscript'">
    <wwdoc:Attribute name="vertical-align" value="{substring-before(concat($ParamRunProperties/w:vertAlign/@w:val, 'script'), 'script')}" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:sz/@w:val">
    <wwdoc:Attribute name="font-size" value="{$ParamRunProperties/w:sz/@w:val div 2}pt" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:rFonts/@w:ascii">
    <wwdoc:Attribute name="font-family" value="{$ParamRunProperties/w:rFonts/@w:ascii}" />
   </xsl:if>
   <xsl:if test="$ParamRunProperties/w:color/@w:val and $ParamRunProperties/w:color/@w:val != 'auto'">
    <wwdoc:Attribute name="color" value="#{$ParamRunProperties/w:color/@w:val}" />
   </xsl:if>
  </wwdoc:Style>
 </xsl:template>

 <!-- Paragraphs -->
 <xsl:template match="w:p">
  <wwdoc:Paragraph id="{generate-id()}">
   <xsl:attribute name="stylename">
    <xsl:choose>
     <xsl:when test="w:pPr/w:pStyle/@w:val">
      <xsl:call-template name="wwdoc-style-name">
       <xsl:with-param name="ParamStyleId" select="w:pPr/w:pStyle/@w:val" />
      </xsl:call-template>
     </xsl:when>
     <xsl:when test="$GlobalDefaultParagraphStyle">
      <xsl:call-template name="wwdoc-style-name">
       <xsl:with-param name="ParamStyleId" select="$GlobalDefaultParagraphStyle/@w:styleId" />
      </xsl:call-template>
     </xsl:when>
     <xsl:otherwise>Normal</xsl:otherwise>
    </xsl:choose>
   </xsl:attribute>
   <xsl:if test="@position">
    <xsl:attribute name="position"><xsl:value-of select="@position" /></xsl:attribute>
   </xsl:if>
   <xsl:call-template name="wwdoc-style-block">
    <xsl:with-param name="ParamParagraphProperties" select="w:pPr" />
   </xsl:call-template>
   <xsl:copy-of select="wwdoc:Conditions" />
   <xsl:copy-of select="wwdoc:Number" />
   <xsl:apply-templates select="w:r | w:hyperlink | w:bookmarkStart | w:ins | w:smartTag | w:fldSimple" />
  </wwdoc:Paragraph>
 </xsl:template>

 <!-- Bookmarks become anchors that links can target. -->
 <xsl:template match="w:bookmarkStart">
  <xsl:if test="string-length(@w:name) &gt; 0 and @w:name != '_GoBack'">
   <wwdoc:TextRun>
    <wwdoc:Marker name="Anchor">
     <wwdoc:TextRun>
      <wwdoc:Text value="{@w:name}" />
     </wwdoc:TextRun>
    </wwdoc:Marker>
   </wwdoc:TextRun>
  </xsl:if>
 </xsl:template>

 <xsl:template match="w:ins | w:smartTag | w:fldSimple">
  <xsl:apply-templates select="w:r | w:hyperlink" />
 </xsl:template>

 <!-- A hyperlink's runs carry its target. -->
 <xsl:template match="w:hyperlink">
  <xsl:apply-templates select="w:r">
   <xsl:with-param name="ParamLink" select="." />
  </xsl:apply-templates>
 </xsl:template>

 <!-- Field codes are in w:instrText and are not text; a field's result runs are. -->
 <xsl:template match="w:r">
  <xsl:param name="ParamLink" select="/.." />
  <xsl:if test="w:t | w:tab | w:br | w:cr | w:sym | w:noBreakHyphen | w:drawing | w:pict | w:object | w:footnoteReference | w:endnoteReference | wwdoc:*">
   <wwdoc:TextRun>
    <xsl:if test="w:rPr/w:rStyle/@w:val">
     <xsl:attribute name="stylename">
      <xsl:call-template name="wwdoc-style-name">
       <xsl:with-param name="ParamStyleId" select="w:rPr/w:rStyle/@w:val" />
      </xsl:call-template>
     </xsl:attribute>
    </xsl:if>
    <xsl:call-template name="wwdoc-style-block">
     <xsl:with-param name="ParamRunProperties" select="w:rPr" />
    </xsl:call-template>
    <xsl:copy-of select="wwdoc:Conditions" />
    <xsl:if test="$ParamLink">
     <wwdoc:Link url="{$ParamLink/@url}" anchor="{$ParamLink/@anchor}" />
    </xsl:if>
    <xsl:copy-of select="wwdoc:Link | wwdoc:Marker | wwdoc:IndexMarker" />
    <xsl:apply-templates select="w:t | w:tab | w:br | w:cr | w:sym | w:noBreakHyphen | w:drawing | w:pict | w:object | w:footnoteReference | w:endnoteReference" />
   </wwdoc:TextRun>
  </xsl:if>
 </xsl:template>

 <xsl:template match="w:t">
  <wwdoc:Text value="{.}" />
 </xsl:template>

 <xsl:template match="w:tab">
  <wwdoc:Text value="&#9;" />
 </xsl:template>

 <xsl:template match="w:br | w:cr">
  <wwdoc:LineBreak />
 </xsl:template>

 <xsl:template match="w:noBreakHyphen">
  <wwdoc:Text value="&#8209;" />
 </xsl:template>

 <!-- Symbol characters WordDocxHandler did not map stay as their code. -->
 <xsl:template match="w:sym">
  <wwdoc:Text value="{@w:char}" />
 </xsl:template>

 <!-- Notes: the note's paragraphs, in place of the reference. -->
 <xsl:template match="w:footnoteReference">
  <wwdoc:Note type="footnote" id="footnote-{@w:id}">
   <xsl:apply-templates select="key('wwdoc-footnote-by-id', @w:id)/*" />
  </wwdoc:Note>
 </xsl:template>

 <xsl:template match="w:endnoteReference">
  <wwdoc:Note type="endnote" id="endnote-{@w:id}">
   <xsl:apply-templates select="key('wwdoc-endnote-by-id', @w:id)/*" />
  </wwdoc:Note>
 </xsl:template>

 <!-- Pictures: a frame whose 'document' facet tells the adapter how to produce the image again,
      and where the picture's file is: WordDocxHandler found it in the unpacked copy of the
      document, which it removes when the conversion ends, so it is copied beside the document
      first. -->
 <xsl:template match="w:drawing | w:pict | w:object">
  <xsl:variable name="VarImage" select="(.//a:blip[@source] | .//v:imagedata[@source])[1]" />
  <xsl:variable name="VarIndex" select="count(preceding::w:drawing | preceding::w:pict | preceding::w:object) + 1" />
  <wwdoc:Frame id="image-{$VarIndex}">
   <xsl:if test=".//wp:extent/@cx">
    <xsl:attribute name="width"><xsl:value-of select="round(.//wp:extent/@cx div 12700)" />pt</xsl:attribute>
    <xsl:attribute name="height"><xsl:value-of select="round(.//wp:extent/@cy div 12700)" />pt</xsl:attribute>
   </xsl:if>
   <xsl:if test="not(.//wp:extent/@cx) and .//v:shape/@width">
    <xsl:attribute name="width"><xsl:value-of select=".//v:shape/@width" /></xsl:attribute>
    <xsl:attribute name="height"><xsl:value-of select=".//v:shape/@height" /></xsl:attribute>
   </xsl:if>
   <wwdoc:Facets>
    <wwdoc:Facet type="document">
     <wwdoc:Attribute name="path" value="{$ParameterBinWifPath}" />
     <wwdoc:Attribute name="id" value="image-{$VarIndex}" />
     <wwdoc:Attribute name="image-type" value="wwii" />
     <wwdoc:Attribute name="image-index" value="{$VarIndex}" />
     <xsl:if test="$VarImage">
      <xsl:variable name="VarCopyPath" select="wwfilesystem:Combine(wwfilesystem:GetDirectoryName($ParameterBinWifPath), concat(wwfilesystem:GetFileNameWithoutExtension($ParameterBinWifPath), '_image-', $VarIndex, wwfilesystem:GetExtension($VarImage/@source)))" />
      <xsl:for-each select="wwfilesystem:CopyFile($VarImage/@source, $VarCopyPath)/wwfiles:Files/wwfiles:File">
       <wwdoc:Attribute name="source" value="{@path}" />
      </xsl:for-each>
     </xsl:if>
    </wwdoc:Facet>
   </wwdoc:Facets>
   <xsl:if test=".//wp:docPr/@descr">
    <wwdoc:Attribute name="alt" value="{.//wp:docPr/@descr}" />
   </xsl:if>
  </wwdoc:Frame>
 </xsl:template>

 <!-- Tables -->
 <xsl:template match="w:tbl">
  <wwdoc:Table id="{generate-id()}" rows="{count(w:tr)}" columns="{count(w:tblGrid/w:gridCol)}">
   <xsl:if test="w:tblPr/w:tblStyle/@w:val">
    <xsl:attribute name="stylename">
     <xsl:call-template name="wwdoc-style-name">
      <xsl:with-param name="ParamStyleId" select="w:tblPr/w:tblStyle/@w:val" />
     </xsl:call-template>
    </xsl:attribute>
   </xsl:if>
   <xsl:if test="w:tr[w:trPr/w:tblHeader]">
    <wwdoc:TableHead>
     <xsl:apply-templates select="w:tr[w:trPr/w:tblHeader]" />
    </wwdoc:TableHead>
   </xsl:if>
   <wwdoc:TableBody>
    <xsl:apply-templates select="w:tr[not(w:trPr/w:tblHeader)]" />
   </wwdoc:TableBody>
  </wwdoc:Table>
 </xsl:template>

 <xsl:template match="w:tr">
  <wwdoc:TableRow>
   <xsl:apply-templates select="w:tc" />
  </wwdoc:TableRow>
 </xsl:template>

 <xsl:template match="w:tc">
  <wwdoc:TableCell>
   <xsl:if test="@cell-index">
    <xsl:attribute name="column"><xsl:value-of select="@cell-index" /></xsl:attribute>
   </xsl:if>
   <xsl:if test="w:tcPr/w:gridSpan/@w:val">
    <xsl:attribute name="columnspan"><xsl:value-of select="w:tcPr/w:gridSpan/@w:val" /></xsl:attribute>
   </xsl:if>
   <xsl:apply-templates select="w:p | w:tbl" />
  </wwdoc:TableCell>
 </xsl:template>

 <!-- Section properties and everything else in the body carry no content. -->
 <xsl:template match="*" />

</xsl:stylesheet>
